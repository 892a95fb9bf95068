/*
 * Economy rules are checked through the game's classes rather than menu navigation: a shop panel
 * buying, upgrading and selling a weapon, products granting packs, achievements unlocking and
 * paying, stage bonuses paying once, and a consumable air-support launch. NewProfile boots the
 * game and leaves a fresh profile holding exactly the money asked for. NewShopPanel assembles the
 * detail panel from bare objects, with Child parenting each label and sprite under its owner. The
 * support test wires cameras, ground and a HUD by hand, and its finally removes what it put into
 * static state so later tests don't see it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Prices, packs and products, achievements and stage bonuses, air support.
public class EconomyTests
{
	/// <summary>
	/// A ProfileManager component is added before the profile is made. The balance is first brought
	/// to 0, whatever a new profile starts with, so the resulting money is exact.
	/// </summary>
	static Profile NewProfile(int money)
	{
		GameBoot.Start();
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		Assert.True(ProfileManager.CreateNewProfile("player", true));
		Profile p = Profile.Current;
		p.SubMoney(p.Money);
		p.AddMoney(money);
		return p;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The slider prefab is kept inactive and handed to the panel as a template; the sliders'
	/// parent is a separate, unparented object.
	/// </summary>
	static ShopItemDetailedInfo NewShopPanel()
	{
		var slider = new GameObject("Slider");
		slider.SetActive(false);
		var sc = slider.AddComponent<SliderControl>();
		sc.SliderName = Child<UILabel>(slider, "Name");
		sc.SliderValue = Child<UILabel>(slider, "Value");
		sc.Icon = Child<UISprite>(slider, "Icon");
		sc.BgTrans = Child<UISprite>(slider, "Bg").transform;
		sc.Fg2Trans = Child<UISprite>(slider, "Fg2").transform;
		sc.FgTrans = Child<UISprite>(slider, "Fg").transform;

		var go = new GameObject("ShopItemDetailedInfo");
		var info = go.AddComponent<ShopItemDetailedInfo>();
		info.SellBtn = Child<UILabel>(go, "Sell").gameObject;
		info.SellValueLabel = Child<UILabel>(go, "SellValue");
		info.SliderControlPrefab = slider;
		info.SlidersTrans = new GameObject("Sliders").transform;
		info.UpgradeValueLabel = Child<UILabel>(go, "UpgradeValue");
		info.UpgradeButtonLabel = Child<UILabel>(go, "Upgrade");
		info.ItemName = Child<UILabel>(go, "Name");
		info.ItemDescription = Child<UILabel>(go, "Description");
		info.UpgadeSprite = Child<UIFilledSprite>(go, "Level");
		info.ItemSprite = Child<UISprite>(go, "Icon");
		info.ItemDetailedDescription = Child<UILabel>(go, "DetailedDescription");
		return info;
	}

	[Fact]
	public void ShopBuysAndUpgradesAWeaponAtItsPriceAndRefusesWithoutMoney()
	{
		// The cost of level 0 is the purchase price. The profile gets one unit short of it, so the
		// first click must be refused and change nothing.
		int buy = PriceManager.GetNextUpgradeCost(PlayersWeapons.M2, 0);
		Profile p = NewProfile(buy - 1);
		ShopItemDetailedInfo panel = NewShopPanel();
		var upgrade = panel.UpgradeButtonLabel.gameObject.AddComponent<ButtonUpgradeWeapon>();
		panel.SetWeaponInfo(PlayersWeapons.M2);
		Assert.Equal(Assets.Scripts.Utils.MoneyHelper.GetFormattedMoneyString(buy), panel.UpgradeValueLabel.text);

		UICamera.Click(upgrade.gameObject);
		Assert.False(p.HasWeapon(PlayersWeapons.M2, false));
		Assert.Equal(buy - 1, (int)p.Money);

		// With the last unit of money added, the purchase goes through at level 0 and leaves a
		// balance of 0.
		p.AddMoney(1);
		UICamera.Click(upgrade.gameObject);
		Assert.Equal(0, p.WeaponUpgradeLevel(PlayersWeapons.M2));
		Assert.Equal(0, (int)p.Money);

		// After buying, the label moves on to the level 1 price, and a click with no money keeps
		// the weapon at level 0.
		int next = PriceManager.GetNextUpgradeCost(PlayersWeapons.M2, 1);
		Assert.Equal(Assets.Scripts.Utils.MoneyHelper.GetFormattedMoneyString(next), panel.UpgradeValueLabel.text);
		UICamera.Click(upgrade.gameObject);
		Assert.Equal(0, p.WeaponUpgradeLevel(PlayersWeapons.M2));
		p.AddMoney(next);
		UICamera.Click(upgrade.gameObject);
		Assert.Equal(1, p.WeaponUpgradeLevel(PlayersWeapons.M2));
		Assert.Equal(0, (int)p.Money);

		// Selling gives back half of what the levels cost; an unowned weapon sells for nothing.
		panel.Sell();
		Assert.False(p.HasWeapon(PlayersWeapons.M2, false));
		Assert.Equal((buy + next) / 2, (int)p.Money);
		Assert.Equal(0, PriceManager.GetSellCost(PlayersWeapons.M2, -1));
	}

	[Fact]
	public void PurchasedProductGrantsItsPackOnly()
	{
		Profile p = NewProfile(100);
		string bid = Product.GetPackBundleId(PackName.PackNovice);
		Pack pack = PackHelper.GetPackInfo(PackName.PackNovice);
		// The product found by the pack's bundle id grants the pack's money, the M2, and the count
		// of the pack's first modifier for bullets.
		Product.GetProductBybundle(bid).ProcessPurchase(p);

		Assert.Equal(100 + pack.Sl, (int)p.Money);
		Assert.True(p.HasWeapon(PlayersWeapons.M2, false));
		Assert.Equal(pack.PackModifiers[0].Count, p.GetModifiersCount(ProjectileType.Bullet, ModifierEffect.BulletPlusOne));
		Assert.Equal("PackNovice", Product.GetProductLocalizationNameByBundleId(bid));

		// The store's test id names no pack.
		Product.GetProductBybundle("android.test.purchased").ProcessPurchase(p);
		// Money still equals the first grant alone.
		Assert.Equal(100 + pack.Sl, (int)p.Money);

		// Every pack's bundle id is one that the store managers list.
		foreach (PackName name in System.Enum.GetValues(typeof(PackName)))
			Assert.NotNull(InAppManager360.StoreKit360Helper.getInfo(Product.GetPackBundleId(name)));
	}

	[Fact]
	public void AchievementUnlocksOnceAndPaysWhenGained()
	{
		Profile p = NewProfile(100000);
		// Run twice, the check unlocks Financier once. Unlocking itself pays nothing, so the money
		// stays at 100000.
		AchievementHelper.ProcessAchievemnts();
		AchievementHelper.ProcessAchievemnts();
		Assert.True(p.HasAchievement(AchievementName.Financier));
		Assert.Equal(1, p.GetNumOfAchievements());
		Assert.Equal(100000, (int)p.Money);

		Achievement a = AchievementHelper.GetAchievement(AchievementName.Financier);
		// Gaining the achievement twice pays its sl and xp only once.
		p.GainAchivement(AchievementName.Financier);
		p.GainAchivement(AchievementName.Financier);
		Assert.Equal(100000 + a.sl, (int)p.Money);
		Assert.Equal((uint)a.xp, p.Experience);

		// A kill unlocks what its weapon and its unit give.
		AchievementHelper.ProcessStrikeKillAchievemnts(PlayersWeapons.IWS2000, UnitName.Apache);
		Assert.True(p.HasAchievement(AchievementName.Sniper));
		Assert.True(p.HasAchievement(AchievementName.Antiaircrafter));
		Assert.False(p.HasAchievement(AchievementName.Killer));
		foreach (AchievementName name in System.Enum.GetValues(typeof(AchievementName)))
			Assert.NotNull(AchievementHelper.GetAchievement(name));
	}

	[Fact]
	public void WonStageCountsItsBonusesAndPaysNewOnesOnce()
	{
		Profile p = NewProfile(0);
		var bonuses = new List<Bonus> { Bonus.Sturdy, Bonus.Shield, Bonus.First, Bonus.Careerist, Bonus.Duelist };
		// This stage run has one lost life, one weapon change, AddBonus(150, 40), and enough
		// experience for the next rank.
		AchievementHelper.InitStageBonuses(bonuses);
		AchievementHelper.OnLostLife();
		AchievementHelper.OnChangeWeapon();
		AchievementHelper.AddBonus(150, 40);
		p.AddExperience(RankHelper.GetRankXp(RankHelper.GetNextRank(p.Rank)));

		List<Bonus> won = AchievementHelper.ProcessBonuses(bonuses, Level.Level0, 1);
		// Sturdy is lost with the life. The four others are new and pay 500 each, plus the 40
		// given to AddBonus: 40 + 2000 = 2040.
		Assert.Equal(new[] { Bonus.Shield, Bonus.First, Bonus.Careerist, Bonus.Duelist }, won);
		Assert.True(AchievementHelper.HasNewRank());
		Assert.True(p.HasBonus(Level.Level0, 1, Bonus.Shield));
		Assert.False(p.HasBonus(Level.Level0, 1, Bonus.Sturdy));
		Assert.Equal(40 + 4 * 500, AchievementHelper.AdditionalBonusMoney);
		Assert.Equal(40 + 4 * 500, (int)p.Money);

		// Lost once, then won again without a lost life: only Sturdy is new; First needs a first try.
		AchievementHelper.InitStageBonuses(bonuses);
		// With no life lost and two weapon changes, Sturdy and Shield are won. Shield was already
		// paid for in the first run, so the 500 is Sturdy's alone, and no new rank comes.
		AchievementHelper.InitStageBonuses(bonuses);
		AchievementHelper.OnChangeWeapon();
		AchievementHelper.OnChangeWeapon();
		won = AchievementHelper.ProcessBonuses(bonuses, Level.Level0, 1);
		Assert.Equal(new[] { Bonus.Sturdy, Bonus.Shield }, won);
		Assert.Equal(500, AchievementHelper.AdditionalBonusMoney);
		Assert.False(AchievementHelper.HasNewRank());
	}

	[Fact]
	public void ConsumableSupportLaunchSpendsOneAndStartsItsCooldown()
	{
		Profile p = NewProfile(0);
		// Two mines are added, and the profile holds no money.
		p.AddSupport(AircraftSupportWeaponType.Mine, 2, false);
		if (GameContent.Instance == null)
			new GameObject("GameContent").AddComponent<GameContent>();
		// The main camera with GameViewCamera and the ground collider at (0, 0, 100) on layer 4
		// give the view ray a hit point; the strike is expected 2 units above it.
		new GameObject("TurretCamera", typeof(Camera), typeof(TurretCamera));
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.AddComponent<GameViewCamera>();
		var ground = new GameObject("Ground", typeof(BoxCollider));
		ground.layer = 4;
		ground.transform.position = new Vector3(0, 0, 100);

		// The inactive prefab is registered for the Mine type in the manager's static table;
		// finally removes it again.
		var prefab = new GameObject("Mine");
		prefab.SetActive(false);
		prefab.AddComponent<AircraftWeaponMine>().Type = AircraftSupportWeaponType.Mine;
		AircraftSupportManager.AircraftSupportWeapons[AircraftSupportWeaponType.Mine] = prefab;

		var hud = new GameObject("Hud");
		// The HUD is kept inactive while its cooldown, consumable button and support button are
		// wired, and is activated only after that.
		hud.SetActive(false);
		var cd = hud.AddComponent<CooldownControl>();
		cd.fs = Child<UIFilledSprite>(hud, "Fill");
		cd.WeaponType = AircraftSupportWeaponType.Mine;
		var consumable = Child<ButtonSupportWeaponConsumable>(hud, "Mine");
		consumable.WeaponType = AircraftSupportWeaponType.Mine;
		consumable.supportCount = Child<UILabel>(hud, "Count");
		consumable.notAvailable = new GameObject("NotAvailable").transform;
		var button = hud.AddComponent<ButtonSupportWeapon>();
		button.cdControl = cd;
		button.WeaponType = AircraftSupportWeaponType.Mine;
		hud.SetActive(true);
		try
		{
			// The state is set to targeting mode before the click that launches.
			GameStateManager.ChangeGameState(GameState.AircraftTargetingMode);
			UICamera.Click(consumable.gameObject);

			// One of the two mines is spent, and the counter reads x1.
			Assert.Equal(1, p.ConsumableSupportCount(AircraftSupportWeaponType.Mine, false));
			Assert.Equal("x1", consumable.supportCount.text);
			AircraftSupportWeapon strike = Assert.Single(AircraftSupportManager.LaunchedWeapons[AircraftSupportWeaponType.Mine]);
			Assert.True(strike.IsActive);
			Assert.Equal(GameViewCamera.ViewVectorHitGround.point + Vector3.up * 2, strike.Transform.position);
			Assert.True(cd.StartCd);
			Assert.Equal(AircraftSupportManager.GetAircraftWeaponInfo(AircraftSupportWeaponType.Mine).CoolDown, cd.timeout);

			// A new stage takes the strike back and ends the cooldown.
			AircraftSupportManager.Reset();
			Assert.False(strike.IsActive);
			Assert.False(cd.StartCd);
		}
		finally
		{
			AircraftSupportManager.AircraftSupportWeapons.Remove(AircraftSupportWeaponType.Mine);
			AircraftSupportManager.LaunchedWeapons.Clear();
			Object.DestroyImmediate(hud);
			// GameViewCamera never lets go of the state event.
			var field = typeof(GameStateManager).GetField("OnGameStateChanged", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			var handlers = (System.Action)field.GetValue(null);
			foreach (System.Delegate h in handlers.GetInvocationList())
				if (h.Target is GameViewCamera)
					handlers -= (System.Action)h;
			field.SetValue(null, handlers);
		}
	}
}
