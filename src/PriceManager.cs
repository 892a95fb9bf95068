/*
 * Answers shop price queries from fixed tables built once in the static constructor. The tables
 * cover weapon and shield buying and upgrade prices, shield charges, modifiers, supports, the
 * booster and real-money packs. Most getters index a table directly and throw for a missing key or
 * an out-of-range level; GetModifierCost logs and returns 0 instead. Selling sums the prices paid
 * up to a level and takes SellRate of that sum. Pack prices and discount flags can be replaced at
 * run time through SetPackCost.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop prices. Upgrade tables are indexed by the level bought, so index 0 is the buying price.
/// </summary>
public class PriceManager
{
	/// <summary>
	/// Part of the paid price that selling gives back.
	/// </summary>
	private const float SellRate = 0.5f;

	private static readonly Dictionary<PlayersWeapons, int[]> WeaponUpgradeCosts;
	private static readonly Dictionary<ShieldType, int[]> ShieldUpgradeCosts;
	private static readonly Dictionary<ShieldType, int[]> ShieldChargeCosts;
	private static readonly Dictionary<ModifierEffect, int> ModifierCosts;
	private static readonly Dictionary<AircraftSupportWeaponType, int> SupportCosts;
	/// <summary>
	/// The index is the booster level: level 0 costs nothing and level 1 costs 25000.
	/// </summary>
	private static readonly int[] KinBoosterCosts = new int[] { 0, 25000 };

	/// <summary>
	/// Real money prices of the packs in dollars; the price list of the server replaces them.
	/// </summary>
	private static readonly Dictionary<PackName, float> PackCosts;
	/// <summary>
	/// Packs currently marked as discounted; empty until SetPackCost flags one.
	/// </summary>
	private static readonly HashSet<PackName> DiscountPacks = new HashSet<PackName>();

	static PriceManager()
	{
		WeaponUpgradeCosts = new Dictionary<PlayersWeapons, int[]>();
		// Six entries: index 0 buys the weapon and 1 to 5 are upgrades, so RPK level 2 costs 1000.
		WeaponUpgradeCosts.Add(PlayersWeapons.RPK, new int[] { 500, 700, 1000, 1500, 2200, 3000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.M2, new int[] { 2500, 1200, 1700, 2400, 3300, 4500 });
		WeaponUpgradeCosts.Add(PlayersWeapons.Minigun, new int[] { 6000, 2000, 2800, 3800, 5000, 7000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.LaserMinigun, new int[] { 15000, 4000, 5500, 7500, 10000, 13000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.GAU8, new int[] { 20000, 5000, 7000, 9000, 12000, 16000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.PTGun, new int[] { 8000, 2500, 3500, 4800, 6500, 8500 });
		WeaponUpgradeCosts.Add(PlayersWeapons.Howitzer, new int[] { 12000, 3500, 4800, 6500, 8500, 11000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.RocketLauncher, new int[] { 10000, 3000, 4200, 5700, 7500, 10000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.GaussianGun, new int[] { 30000, 7000, 9500, 12500, 16000, 21000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.IWS2000, new int[] { 9000, 2800, 3900, 5200, 7000, 9000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.VRTX, new int[] { 40000, 9000, 12000, 16000, 21000, 27000 });
		WeaponUpgradeCosts.Add(PlayersWeapons.PlasmaGun, new int[] { 50000, 11000, 15000, 20000, 26000, 33000 });

		ShieldUpgradeCosts = new Dictionary<ShieldType, int[]>();
		// The shield table has five entries, so levels 0 to 4; ShieldChargeCosts below uses the
		// same levels.
		ShieldUpgradeCosts.Add(ShieldType.Energy, new int[] { 5000, 3000, 5000, 8000, 12000 });

		ShieldChargeCosts = new Dictionary<ShieldType, int[]>();
		ShieldChargeCosts.Add(ShieldType.Energy, new int[] { 100, 200, 350, 500, 700 });

		ModifierCosts = new Dictionary<ModifierEffect, int>();
		ModifierCosts.Add(ModifierEffect.BulletPlusOne, 1000);
		ModifierCosts.Add(ModifierEffect.BulletPlusTwo, 1500);
		ModifierCosts.Add(ModifierEffect.BulletSlowing, 1500);
		ModifierCosts.Add(ModifierEffect.ShellTenPercent, 1500);
		ModifierCosts.Add(ModifierEffect.ShellUranimThirtyPercent, 2500);
		ModifierCosts.Add(ModifierEffect.ShellEMP, 2500);
		ModifierCosts.Add(ModifierEffect.FShellEmp, 2500);
		ModifierCosts.Add(ModifierEffect.FShellFiftyPercent, 2000);
		ModifierCosts.Add(ModifierEffect.RayExpandFiftyPercent, 2000);
		ModifierCosts.Add(ModifierEffect.RayPlusOne, 1500);
		ModifierCosts.Add(ModifierEffect.RocketEmp, 2500);
		ModifierCosts.Add(ModifierEffect.RocketFurious, 2000);

		// Consumable supports are sold by five, the others once.
		SupportCosts = new Dictionary<AircraftSupportWeaponType, int>();
		SupportCosts.Add(AircraftSupportWeaponType.Artillery, 15000);
		SupportCosts.Add(AircraftSupportWeaponType.Rockets, 20000);
		SupportCosts.Add(AircraftSupportWeaponType.LaserBeam, 30000);
		SupportCosts.Add(AircraftSupportWeaponType.EMP, 25000);
		SupportCosts.Add(AircraftSupportWeaponType.Mine, 3000);
		SupportCosts.Add(AircraftSupportWeaponType.TurretSupport, 5000);
		SupportCosts.Add(AircraftSupportWeaponType.MindControl, 6000);

		PackCosts = new Dictionary<PackName, float>();
		PackCosts.Add(PackName.Pack5000, 0.99f);
		PackCosts.Add(PackName.Pack25000, 2.99f);
		PackCosts.Add(PackName.Pack50000, 4.99f);
		PackCosts.Add(PackName.PackPiercingRain, 0.99f);
		PackCosts.Add(PackName.PackPiersingStorm, 1.99f);
		PackCosts.Add(PackName.PackImChief, 0.99f);
		PackCosts.Add(PackName.PackPyromaniac, 2.99f);
		PackCosts.Add(PackName.PackRocketStrike, 0.99f);
		PackCosts.Add(PackName.PackNovice, 0.99f);
		PackCosts.Add(PackName.PackGunner, 3.99f);
		PackCosts.Add(PackName.PackIntimidator, 3.99f);
		PackCosts.Add(PackName.PackPlayboy, 2.99f);
		PackCosts.Add(PackName.PackRocketman, 2.99f);
		PackCosts.Add(PackName.PackAntitank, 2.99f);
		PackCosts.Add(PackName.PackArtilleryman, 3.99f);
		PackCosts.Add(PackName.PackDestroyer, 2.99f);
		PackCosts.Add(PackName.DeathSpike, 5.99f);
		PackCosts.Add(PackName.PackApocalypse, 24.99f);
	}

	/// <summary>
	/// Price of the given level: 0 buys the weapon.
	/// </summary>
	public static int GetNextUpgradeCost(PlayersWeapons weapon, int level)
	{
		// An index past the table, such as 6 for a weapon, throws IndexOutOfRangeException.
		return WeaponUpgradeCosts[weapon][level];
	}

	public static int GetNextUpgradeCost(ShieldType shield, int level)
	{
		return ShieldUpgradeCosts[shield][level];
	}

	/// <summary>
	/// Half of what the levels up to the given one cost; nothing for a level below 0 (not owned).
	/// </summary>
	public static int GetSellCost(PlayersWeapons weapon, int level)
	{
		// Weapon and shield selling share one summing routine over their upgrade tables.
		return GetSellCost(WeaponUpgradeCosts[weapon], level);
	}

	public static int GetSellCost(ShieldType shield, int level)
	{
		return GetSellCost(ShieldUpgradeCosts[shield], level);
	}

	private static int GetSellCost(int[] costs, int level)
	{
		int paid = 0;
		// The loop stops at the table's end, so a level past it sells for the whole table. Level
		// -1 runs no step and gives 0.
		for (int i = 0; i <= level && i < costs.Length; i++)
		{
			paid += costs[i];
		}
		// Truncated to int: M2 at level 1 sums 2500 + 1200 = 3700 and sells for 1850.
		return (int)(paid * SellRate);
	}

	public static int GetChargeCost(ShieldType shield, int level)
	{
		return ShieldChargeCosts[shield][level];
	}

	public static int GetModifierCost(ModifierEffect effect)
	{
		// Unlike the other getters, a missing key is logged and priced 0 rather than thrown.
		if (ModifierCosts.ContainsKey(effect))
		{
			return ModifierCosts[effect];
		}
		Debug.LogError("No cost set for modifier " + effect);
		return 0;
	}

	public static int GetSupportCost(AircraftSupportWeaponType type)
	{
		return SupportCosts[type];
	}

	public static int GetNextUpgradeKinBoosterCost(int level)
	{
		return KinBoosterCosts[level];
	}

	public static float GetPackCost(PackName pack)
	{
		return PackCosts[pack];
	}

	public static bool IsPackDiscount(PackName pack)
	{
		return DiscountPacks.Contains(pack);
	}

	public static void SetPackCost(PackName pack, float cost, bool hasDiscount)
	{
		// Indexer assignment adds a pack not yet in the table, and replaces the price of one
		// already listed.
		PackCosts[pack] = cost;
		// The discount flag follows the latest call, since HashSet Add and Remove ignore repeats.
		if (hasDiscount)
		{
			DiscountPacks.Add(pack);
		}
		else
		{
			DiscountPacks.Remove(pack);
		}
	}
}
