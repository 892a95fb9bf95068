/*
 * Keeps per-stage counters that gameplay events bump, turns them into stage bonuses when the stage
 * ends, and unlocks achievements on the current profile. InitStageBonuses must run at each stage
 * start: it zeroes every counter and the extra-reward totals and records the starting rank. The On
 * methods and ProcessStrikeKillAchievemnts then count, and ProcessBonuses reads the counts, pays
 * new bonuses and clears the attempt tracking. Every unlock goes through Unlock, which skips a
 * missing profile or an achievement already held, so repeated threshold checks do nothing more.
 */
using System.Collections.Generic;

/// <summary>
/// The achievements and the stage bonuses. Counts what happens in a stage and unlocks achievements
/// through the profile; their reward is paid when the player gains them.
/// </summary>
public class AchievementHelper
{
	/// <summary>
	/// Each bonus met on a stage for the first time pays these fixed amounts through AddBonus. For
	/// example, three new bonuses add 750 experience and 1500 money.
	/// </summary>
	private const int BonusExp = 250;
	private const int BonusMoney = 500;
	/// <summary>
	/// Spitfire needs this many shots within one stage, since InitStageBonuses zeroes shots.
	/// </summary>
	private const int SpitfireShots = 500;

	private static readonly Dictionary<AchievementName, Achievement> Achievements = new Dictionary<AchievementName, Achievement>();

	private static readonly Dictionary<PlayersWeapons, AchievementName> WeaponKillAchievements = new Dictionary<PlayersWeapons, AchievementName>
	{
		{PlayersWeapons.IWS2000, AchievementName.Sniper},
		{PlayersWeapons.Howitzer, AchievementName.Hammerer},
		{PlayersWeapons.PTGun, AchievementName.Cannoneer},
		{PlayersWeapons.RocketLauncher, AchievementName.Debris},
		{PlayersWeapons.VRTX, AchievementName.Vampire},
		{PlayersWeapons.PlasmaGun, AchievementName.PLasma},
	};

	/// <summary>
	/// Both tanks map to Antitank. A Destroyer kill unlocks Marine here and also counts toward
	/// Pirate.
	/// </summary>
	private static readonly Dictionary<UnitName, AchievementName> UnitKillAchievements = new Dictionary<UnitName, AchievementName>
	{
		{UnitName.Abrams, AchievementName.Antitank},
		{UnitName.T80, AchievementName.Antitank},
		{UnitName.Apache, AchievementName.Antiaircrafter},
		{UnitName.Destroyer, AchievementName.Marine},
		{UnitName.Giant, AchievementName.Gigant},
		{UnitName.Engineer, AchievementName.Engineer},
		{UnitName.Apocalypsis, AchievementName.Incredible},
		{UnitName.President, AchievementName.Messenger},
	};

	/// <summary>
	/// All the bonuses of a map's stages give the map's achievement.
	/// </summary>
	private static readonly Dictionary<Level, AchievementName> LevelAchievements = new Dictionary<Level, AchievementName>
	{
		{Level.Level0, AchievementName.Alto},
		{Level.Level1, AchievementName.Selden},
	};

	/// <summary>
	/// InitStageBonuses compares this by reference to tell a restart of the same stage from a new
	/// one. It is null after ProcessBonuses.
	/// </summary>
	private static List<Bonus> stageBonuses;
	private static int attempts;
	private static Rank stageStartRank;
	private static int shots;
	private static int weaponChanges;
	private static int turretChanges;
	private static int shieldUses;
	private static int lostLifes;
	private static int destroyedObjects;
	private static int destroyedTurrets;
	private static int kills;
	private static int infantryKills;
	private static int shipKills;

	static AchievementHelper()
	{
		Add(AchievementName.Welcome, 200, 50);
		Add(AchievementName.Alto, 20000, 5000);
		Add(AchievementName.Beginner, 500, 100);
		Add(AchievementName.Shooter, 1000, 200);
		Add(AchievementName.Killer, 1000, 300);
		Add(AchievementName.Butcher, 3000, 800);
		Add(AchievementName.Death, 6000, 1500);
		Add(AchievementName.Sniper, 1000, 300);
		Add(AchievementName.Savage, 1500, 400);
		Add(AchievementName.Hammerer, 1000, 300);
		Add(AchievementName.Marine, 1500, 400);
		Add(AchievementName.Antitank, 1000, 300);
		Add(AchievementName.Cannoneer, 1000, 300);
		Add(AchievementName.Deffender, 2000, 500);
		Add(AchievementName.Financier, 5000, 1000);
		Add(AchievementName.Lieutenant, 5000, 1000);
		Add(AchievementName.Engineer, 1000, 300);
		Add(AchievementName.Incredible, 5000, 1500);
		Add(AchievementName.Fabler, 500, 100);
		Add(AchievementName.Messenger, 2000, 500);
		Add(AchievementName.Antiaircrafter, 1500, 400);
		Add(AchievementName.Debris, 1000, 300);
		Add(AchievementName.Gigant, 3000, 800);
		Add(AchievementName.Ufologist, 10000, 2000);
		Add(AchievementName.Pirate, 3000, 800);
		Add(AchievementName.PLasma, 2000, 500);
		Add(AchievementName.Vampire, 2000, 500);
		Add(AchievementName.Selden, 20000, 5000);
	}

	/// <summary>
	/// The description key is also the icon's sprite name.
	/// </summary>
	private static void Add(AchievementName name, int sl, int xp)
	{
		// For example, Sniper gives the key ach_sniper and the name key ach_sniper_name.
		string key = "ach_" + name.ToString().ToLower();
		Achievements.Add(name, new Achievement(key, key + "_name", sl, xp));
	}

	public static Achievement GetAchievement(AchievementName name)
	{
		// Throws for a name the static constructor did not add.
		return Achievements[name];
	}

	public static int AdditionalBonusMoney { get; private set; }

	public static int AdditionalBonusExp { get; private set; }

	/// <summary>
	/// Starts the counting of a stage. The same stage started again before it was won is one more attempt.
	/// </summary>
	public static void InitStageBonuses(List<Bonus> bonuses)
	{
		// Example: starting a stage with list L gives 1. Losing and starting again with the same L
		// gives 2, so First and FirstAtAll fail. Once ProcessBonuses clears stageBonuses, L counts
		// as 1 again.
		attempts = bonuses == stageBonuses ? attempts + 1 : 1;
		stageBonuses = bonuses;
		stageStartRank = Profile.Current.Rank;
		shots = weaponChanges = turretChanges = shieldUses = lostLifes = 0;
		destroyedObjects = destroyedTurrets = kills = infantryKills = shipKills = 0;
		AdditionalBonusMoney = AdditionalBonusExp = 0;
	}

	public static void OnShootWeapon()
	{
		// The == means the unlock call happens only when the stage's count reaches exactly 1000,
		// not on every later shot.
		if (++shots == 1000)
		{
			Unlock(AchievementName.Shooter);
		}
	}

	/// <summary>
	/// The stage's first weapon is set through here too.
	/// </summary>
	public static void OnChangeWeapon()
	{
		weaponChanges++;
	}

	public static void OnSetTurret()
	{
		turretChanges++;
	}

	public static void OnUseShield()
	{
		shieldUses++;
	}

	public static void OnLostLife()
	{
		lostLifes++;
	}

	public static void OnDestroyOurObject(bool isTurret)
	{
		if (isTurret)
		{
			destroyedTurrets++;
		}
		else
		{
			destroyedObjects++;
		}
	}

	/// <summary>
	/// A unit killed by the player's weapon.
	/// </summary>
	public static void ProcessStrikeKillAchievemnts(PlayersWeapons weapon, UnitName unit)
	{
		// All counters here are per stage, so Killer, Butcher and Death need 100, 250 and 500
		// kills within one stage.
		kills++;
		if (unit == UnitName.Soldier || unit == UnitName.InfantryMoto)
		{
			infantryKills++;
		}
		if (unit == UnitName.Destroyer)
		{
			shipKills++;
		}

		// Any kill unlocks Welcome, and Unlock ignores it once it is held.
		Unlock(AchievementName.Welcome);
		if (kills >= 100)
		{
			Unlock(AchievementName.Killer);
		}
		if (kills >= 250)
		{
			Unlock(AchievementName.Butcher);
		}
		if (kills >= 500)
		{
			Unlock(AchievementName.Death);
		}
		if (infantryKills >= 50)
		{
			Unlock(AchievementName.Savage);
		}
		if (shipKills >= 5)
		{
			Unlock(AchievementName.Pirate);
		}
		if (WeaponKillAchievements.ContainsKey(weapon))
		{
			Unlock(WeaponKillAchievements[weapon]);
		}
		if (UnitKillAchievements.ContainsKey(unit))
		{
			Unlock(UnitKillAchievements[unit]);
		}
	}

	/// <summary>
	/// Achievements that the profile's money, rank and tutorial give.
	/// </summary>
	public static void ProcessAchievemnts()
	{
		Profile profile = Profile.Current;
		if (profile == null)
		{
			return;
		}

		// These thresholds read the profile, not stage counters. Lieutenant relies on the order of
		// the Rank enum.
		if (profile.Money >= 100000)
		{
			Unlock(AchievementName.Financier);
		}
		if (profile.Rank >= Rank.Lieutenant)
		{
			Unlock(AchievementName.Lieutenant);
		}
		if (profile.ProfileTutorialComplete)
		{
			Unlock(AchievementName.Fabler);
		}
	}

	public static void OnStageComplete()
	{
		Unlock(AchievementName.Beginner);
		// Deffender needs a stage finished with no life lost. Google Play receives this stage's
		// kill count, not a total.
		if (lostLifes == 0)
		{
			Unlock(AchievementName.Deffender);
		}
		if (Version.IsAndroid && GooglePlay.IsReady())
		{
			GooglePlay.PostScoreKills(kills);
		}
	}

	/// <summary>
	/// Returns the stage's bonuses that the player met. One met for the first time on this stage is
	/// kept in the profile and paid.
	/// </summary>
	public static List<Bonus> ProcessBonuses(List<Bonus> bonuses, Level level, int stageIndex)
	{
		Profile profile = Profile.Current;
		List<Bonus> achieved = new List<Bonus>();
		foreach (Bonus bonus in bonuses)
		{
			if (IsBonusAchieved(bonus))
			{
				achieved.Add(bonus);
				// A bonus already held for this level and stage is still returned for display but
				// pays nothing again.
				if (!profile.HasBonus(level, stageIndex, bonus))
				{
					profile.AddBonus(level, stageIndex, bonus);
					AddBonus(BonusExp, BonusMoney);
				}
			}
		}
		// The next start of this stage is a first attempt again.
		stageBonuses = null;
		return achieved;
	}

	private static bool IsBonusAchieved(Bonus bonus)
	{
		switch (bonus)
		{
			case Bonus.Shield:
				return shieldUses == 0;
			case Bonus.Sturdy:
				return lostLifes == 0;
			case Bonus.First:
				return attempts == 1;
			case Bonus.FirstAtAll:
				// FirstAtAll is First and Sturdy together.
				return attempts == 1 && lostLifes == 0;
			case Bonus.Friend:
				return destroyedObjects == 0;
			case Bonus.Spitfire:
				return shots >= SpitfireShots;
			case Bonus.Careerist:
				return HasNewRank();
			case Bonus.Duelist:
				// At most one change is allowed, because the stage's first weapon counts as a
				// change too.
				return weaponChanges <= 1;
			case Bonus.Tactician:
				return turretChanges == 0;
			case Bonus.Strategist:
				return destroyedTurrets == 0;
		}
		// Any other bonus value is never met.
		return false;
	}

	public static bool HasNewRank()
	{
		// Compares the current rank with the one stored at stage start by enum order, so a rank
		// gained during the stage meets Careerist.
		return Profile.Current.Rank > stageStartRank;
	}

	/// <summary>
	/// Pays a stage reward and shows it on the results screen.
	/// </summary>
	public static void AddBonus(int xp, int money)
	{
		// The Additional totals start at zero in InitStageBonuses and sum every payment of the
		// stage for the results screen.
		AdditionalBonusExp += xp;
		AdditionalBonusMoney += money;
		Profile.Current.AddExperience(xp);
		Profile.Current.AddMoney(money);
	}

	public static void CheckAllLevelsBonuses()
	{
		foreach (LevelMissionInformation lmi in MissionManager.AllMissions)
		{
			// Only maps listed in LevelAchievements are checked. Both their campaign and survival
			// stages must hold every bonus each stage offers.
			if (LevelAchievements.ContainsKey(lmi.LevelName) && HasAllBonuses(lmi.LevelName, lmi.CampaignStages) && HasAllBonuses(lmi.LevelName, lmi.SurvivalStages))
			{
				Unlock(LevelAchievements[lmi.LevelName]);
			}
		}
	}

	private static bool HasAllBonuses(Level level, List<StageInformation> stages)
	{
		foreach (StageInformation stage in stages)
		{
			foreach (Bonus bonus in stage.GetBonuses())
			{
				if (!Profile.Current.HasBonus(level, stage.stageIndex, bonus))
				{
					return false;
				}
			}
		}
		// A map with no stages, or whose stages offer no bonuses, counts as complete.
		return true;
	}

	private static void Unlock(AchievementName name)
	{
		Profile profile = Profile.Current;
		if (profile == null || profile.HasAchievement(name))
		{
			return;
		}

		// Records the achievement on the profile first. Its pop-up shows only when a GuiManager
		// exists, and it is reported to Google Play only on Android with the service ready.
		profile.AddAchievement(name, 0);
		if (GuiManager.Instance != null)
		{
			GuiManager.ShowAchievementUnlock(name, 0);
		}
		if (Version.IsAndroid && GooglePlay.IsReady())
		{
			GooglePlay.AddAchievement(name);
		}
	}
}
