/*
 * Tests the player profile in three ways: a full save and reload through a fresh boot, the
 * campaign kit kept apart from owned items and then cleared, and the installed shield and one-time
 * achievement payouts. Each test boots the game first, because profiles are built inside that
 * boot.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
	/// <summary>
	/// Adding the component is what sets Profile.Current, so the helper returns that profile rather
	/// than anything the component hands back.
	/// </summary>
	static Profile StartProfileManager()
	{
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		return Profile.Current;
	}

	[Fact]
	public void SavedProfileLoadsBackWithAllItsParts()
	{
		string data = GameBoot.Start();
		StartProfileManager();
		Assert.True(ProfileManager.CreateNewProfile("player", true));
		Profile p = Profile.Current;
		p.AddMoney(1500);
		p.SubMoney(200);
		p.AddExperience(950);
		p.AddWeapon(PlayersWeapons.M2, 1);
		p.UpgradeWeapon(PlayersWeapons.M2);
		p.AddModifier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, 5, false);
		p.AddModifier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, 7, true);
		p.AddSupport(AircraftSupportWeaponType.Mine, 3, false);
		p.AddSupport(AircraftSupportWeaponType.Artillery, false);
		p.AddShield(ShieldType.Energy, 2);
		p.AddKinematicBooster(1);
		p.AddAchievement(AchievementName.Welcome, 0);
		p.AddAchievement(AchievementName.Killer, 0);
		p.GainAchivement(AchievementName.Welcome);
		p.OnSatgeInit(Level.Level1, 2, true);
		p.AddBonus(Level.Level1, 2, Bonus.Sturdy);
		// Ampersand, quotes and angle brackets must come back unchanged after the save and load.
		p.Socialization.FacebookName = "Tom & \"Jerry\" <x>";
		p.Save(false);

		// Boots again from the data the first boot returned, so the next manager loads the saved
		// profile instead of reusing p.
		GameHost.Boot(data, RuntimePlatform.WindowsPlayer, GameBoot.ServerUrl);
		Profile loaded = StartProfileManager();

		Assert.NotSame(p, loaded);
		Assert.Equal("player", loaded.ProfileName);
		// 1500 added minus 200 taken leaves 1300 on both profiles.
		Assert.Equal((int)p.Money, (int)loaded.Money);
		Assert.Equal(p.Experience, loaded.Experience);
		Assert.Equal(p.Rank, loaded.Rank);
		// RPK comes back though it was never added, so a new profile already owns it.
		Assert.Equal(new[] { PlayersWeapons.RPK, PlayersWeapons.M2 }, loaded.Weapons);
		// Added at level 1, then upgraded once: 1 + 1 = 2.
		Assert.Equal(2, loaded.WeaponUpgradeLevel(PlayersWeapons.M2));
		Assert.Equal(5, loaded.GetModifiersCount(ProjectileType.Bullet, ModifierEffect.BulletPlusOne));
		Assert.Equal(0, loaded.GetModifiersCount(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, true));
		Assert.Equal(3, loaded.ConsumableSupportCount(AircraftSupportWeaponType.Mine, false));
		Assert.True(loaded.HasSurvivalSupport(AircraftSupportWeaponType.Artillery));
		Assert.Equal(2, loaded.GetShieldLvl(ShieldType.Energy));
		Assert.Equal(ShieldHelper.GetInfo(ShieldType.Energy, 2).HP, loaded.InstalledShield.HP);
		Assert.True(loaded.HasKinematicBooster());
		Assert.True(loaded.HasAchivementGained(AchievementName.Welcome));
		// Killer was added but never gained, so it is the one that counts.
		Assert.Equal(1, loaded.HasNotGainedCompletedAchivementsCount());
		Assert.True(loaded.IsStageOpened(Level.Level1, 2, true));
		Assert.False(loaded.IsStageOpened(Level.Level1, 2, false));
		Assert.True(loaded.HasBonus(Level.Level1, 2, Bonus.Sturdy));
		// Level0's first stage is open even though it was never set.
		Assert.True(loaded.IsStageOpened(Level.Level0, 0, false));
		Assert.Equal("Tom & \"Jerry\" <x>", loaded.Socialization.FacebookName);
	}

	[Fact]
	public void CampaignKitIsKeptApartAndClearedForTheNextStage()
	{
		GameBoot.Start();
		Profile p = new Profile("p");
		p.AddCampaignWeapons(PlayersWeapons.Howitzer, 0);
		p.AddModifier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, 2, true);
		p.AddSupport(AircraftSupportWeaponType.Mine, 1, true);

		Assert.False(p.HasSurvivalWeapon(PlayersWeapons.Howitzer));
		// -1 means the weapon is not owned; a campaign weapon does not count as owned.
		Assert.Equal(-1, p.WeaponUpgradeLevel(PlayersWeapons.Howitzer));
		Assert.Equal(0, p.GetModifiersCount(ProjectileType.Bullet, ModifierEffect.BulletPlusOne));
		Assert.False(p.HasSurvivalSupport(AircraftSupportWeaponType.Mine));

		p.SubConsumableSupport(AircraftSupportWeaponType.Mine, true);
		Assert.False(p.HasConsumableSupport(AircraftSupportWeaponType.Mine, true));
		// Two campaign modifiers are loaded, so two shots use them up and the effect falls back to
		// none.
		p.ShootModifyier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, true);
		Assert.Equal(ModifierEffect.BulletPlusOne, p.GetCurrentModifierEffect());
		p.ShootModifyier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, true);
		Assert.Equal(ModifierEffect.none, p.GetCurrentModifierEffect());

		p.AddModifier(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, 2, true);
		// Clears the campaign weapons and the modifiers added just before.
		p.ClearCampaignWeapons();
		Assert.False(p.HasWeapon(PlayersWeapons.Howitzer, true));
		Assert.Equal(0, p.GetModifiersCount(ProjectileType.Bullet, ModifierEffect.BulletPlusOne, true));
	}

	[Fact]
	public void ShieldIsACopyAndAnAchievementPaysOnceWhenDone()
	{
		GameBoot.Start();
		Profile p = new Profile("p");
		Assert.Equal(-1, p.GetShieldLvl(ShieldType.Energy));
		p.AddShield(ShieldType.Energy, 0);
		// A 100 hit on the installed shield leaves the helper's base value at 500, so the profile
		// holds its own copy.
		p.InstalledShield.Hit(100);
		Assert.Equal(500, ShieldHelper.GetInfo(ShieldType.Energy, 0).HP);
		Assert.Equal(400, p.InstalledShield.HP);

		// Gaining an achievement that was never added pays nothing.
		p.GainAchivement(AchievementName.Killer);
		Assert.Equal(0, (int)p.Money);
		p.AddAchievement(AchievementName.Killer, 0);
		p.GainAchivement(AchievementName.Killer);
		// A second gain pays nothing more, so money equals one reward.
		p.GainAchivement(AchievementName.Killer);
		Assert.Equal(AchievementHelper.GetAchievement(AchievementName.Killer).sl, (int)p.Money);
		Assert.Equal(0, p.HasNotGainedCompletedAchivementsCount());
	}
}
