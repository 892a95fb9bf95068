/*
 * Holds per-weapon tables of WeaponInfo indexed by upgrade level and serves lookups from them. The
 * static constructor fills the dictionary once, on first use of the class, by calling one builder
 * per weapon; each registered builder returns six entries, so valid levels run 0 to 5.
 * GetWeaponInfoForUpgradeLevel clamps out-of-range levels into that span instead of failing, and
 * returns null only for weapons absent from the dictionary. Lookups hand back the shared table
 * entries themselves, so a change a caller makes to one is seen by every later lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponUpgradeHelper
{
	/// <summary>
	/// Equals the highest index in each six-entry table; it is public and not readonly, and nothing
	/// in this class reads it.
	/// </summary>
	public static int MaxUpgradeLevel = 5;
	
    /// <summary>
    /// Keyed by weapon; the position in each list is the upgrade level.
    /// </summary>
    private static System.Collections.Generic.Dictionary<PlayersWeapons, List<WeaponInfo>> UpgradeLevelsWeaponsInfo = new Dictionary<PlayersWeapons, List<WeaponInfo>>();

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each weapon can be registered only once; a
	/// weapon with no line here gets null from the lookup.
	/// </summary>
	static WeaponUpgradeHelper()
	{
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.RPK, GetRPKInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.M2, GetM2Infos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.Minigun, GetMinigunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.LaserMinigun, GetLaserMinigunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.GAU8, GetGAU8Infos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.PTGun, GetPTGunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.Howitzer, GetHowitzerInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.RocketLauncher, GetRocketLauncherInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.GaussianGun, GetGaussianGunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.IWS2000, GetIWS2000GunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.VRTX, GetVrtxGunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.PlasmaGun, GetPlasmaGunInfos());
	}
	
    public static WeaponInfo GetWeaponInfoForUpgradeLevel(PlayersWeapons weapon, int upgradeLevel)
	{
		// -2 is mapped to level 0 without a warning, while any other negative level reaches the
		// warning below and is also forced to 0.
		if (upgradeLevel == -2) 
		{ 
			upgradeLevel = 0;
		}
		
		if (upgradeLevel < 0) 		{ 
			Debug.LogWarning("Warning: incorrect upgrade level: \"" + upgradeLevel + "\" for weapon \"" + weapon + "\" forcing to 0");
			upgradeLevel = 0;
		}
		
		// For RPK with level 9, Count is 6, so the level is clamped to 5 and the last RPK entry is
		// returned; level -1 returns the first entry after a warning.
		if (UpgradeLevelsWeaponsInfo.ContainsKey(weapon))
		{
			List<WeaponInfo> levels = UpgradeLevelsWeaponsInfo[weapon];
			
			if (upgradeLevel >= levels.Count) { Debug.LogWarning("Warning: given upgrade level \"" + upgradeLevel + "\" higher than any known. Returning max known upgrade info"); upgradeLevel = levels.Count - 1; }
			
			WeaponInfo upgradeInfo = levels[upgradeLevel];
			
			return upgradeInfo;
		}
		else
		{
			// After logging, control falls through to return null, so callers must handle a null
			// result.
			Debug.LogError("Error: Weapon upgrade helper doesn't have info for: \"" + weapon + "\"");
		}
		
		return null;
	}
	
	/// <summary>
	/// Row index is the upgrade level, 0 to 5. The first argument climbs 1, 1, 2, 2, 3, 3 and the
	/// third climbs from 45 to 100, while the fourth and fifth shrink; the last stays 0.5 until
	/// level 5 doubles it.
	/// </summary>
	private static List<WeaponInfo> GetRPKInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
    	infos.Add(new WeaponInfo(1f, 0.2f, 45 , 1.5f , 5f   , 0.5f));
    	infos.Add(new WeaponInfo(1f, 0.2f, 45 , 1.3f , 4f   , 0.5f));
    	infos.Add(new WeaponInfo(2f, 0.2f, 60, 1.3f , 4f   , 0.5f));
    	infos.Add(new WeaponInfo(2f, 0.15f, 60, 1.2f , 4f   , 0.5f));
    	infos.Add(new WeaponInfo(3f, 0.15f, 80, 1.2f , 3f   , 0.5f));
    	infos.Add(new WeaponInfo(3f, 0.15f, 100, 1f  , 2f   , 1f));
		
		return infos;
	}
	
	/// <summary>
	/// Same shape as the RPK table, with the third argument running 110, 110, 110, 130, 130, 150
	/// and the fifth falling from 4 to 1.5.
	/// </summary>
	private static List<WeaponInfo> GetM2Infos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(1f, 0.2f, 110, 2f, 4f, 0.5f));
        infos.Add(new WeaponInfo(1f, 0.2f, 110, 1.8f, 4f, 0.5f));
        infos.Add(new WeaponInfo(2f, 0.2f, 110, 1.7f, 4f, 0.5f));
        infos.Add(new WeaponInfo(2f, 0.15f, 130, 1.7f, 3f, 0.5f));
        infos.Add(new WeaponInfo(3f, 0.15f, 130, 1.7f, 2f, 0.5f));
        infos.Add(new WeaponInfo(3f, 0.15f, 150, 1.5f, 1.5f, 1f));
		
		return infos;
	}
	
	/// <summary>
	/// The second and last arguments are constant at 0.1 and 1; the first steps 2, 2, 3, 3, 4, 4
	/// and the third 300, 300, 300, 400, 400, 500.
	/// </summary>
	private static List<WeaponInfo> GetMinigunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(2f, 0.1f, 300, 2f, 6f, 1f));
        infos.Add(new WeaponInfo(2f, 0.1f, 300, 2f, 5f, 1f));
        infos.Add(new WeaponInfo(3f, 0.1f, 300, 1.5f, 5f, 1f));
        infos.Add(new WeaponInfo(3f, 0.1f, 400, 1.5f, 5f, 1f));
        infos.Add(new WeaponInfo(4f, 0.1f, 400, 1.5f, 4f, 1f));
        infos.Add(new WeaponInfo(4f, 0.1f, 500, 1f, 3f, 1f));
		
		return infos;
	}
	
	/// <summary>
	/// The fifth argument stays 0.3 at every level; the last drops from 2 to 1.5 at level 3, and
	/// the fourth halves to 0.5 only at level 5.
	/// </summary>
	private static List<WeaponInfo> GetLaserMinigunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(1f, 0.1f, 200, 1f, 0.3f, 2f));
        infos.Add(new WeaponInfo(2f, 0.1f, 200, 1f, 0.3f, 2f));
        infos.Add(new WeaponInfo(2f, 0.1f, 300, 1f, 0.3f, 2f));
        infos.Add(new WeaponInfo(3f, 0.1f, 300, 1f, 0.3f, 1.5f));
        infos.Add(new WeaponInfo(3f, 0.1f, 400, 1f, 0.3f, 1.5f));
        infos.Add(new WeaponInfo(3f, 0.1f, 400, 0.5f, 0.3f, 1.5f));
		
		return infos;
	}
	
	/// <summary>
	/// The first argument rises from 6 to 9 and the third from 300 to 500; the fourth falls 3, 2.5,
	/// 2.5, 2, 2, 1.5.
	/// </summary>
	private static List<WeaponInfo> GetGAU8Infos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(6f, 0.1f, 300, 3f, 2f, 3f));
        infos.Add(new WeaponInfo(7f, 0.1f, 300, 2.5f, 2f, 3f));
        infos.Add(new WeaponInfo(7f, 0.1f, 400, 2.5f, 2f, 3f));
        infos.Add(new WeaponInfo(8f, 0.1f, 400, 2f, 2f, 3f));
        infos.Add(new WeaponInfo(8f, 0.1f, 500, 2f, 2f, 3f));
        infos.Add(new WeaponInfo(9f, 0.1f, 500, 1.5f, 2f, 2.5f));
		
		return infos;
	}
	
	/// <summary>
	/// Integer literals such as 25 and 1 convert implicitly to the float parameters that other
	/// tables pass as 25f or 1f. Only the first three arguments change here: the second drops by
	/// 0.1 per level, from 1 to 0.5.
	/// </summary>
	private static List<WeaponInfo> GetPTGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(25, 1, 5, 5f, 1f, 3f));
        infos.Add(new WeaponInfo(25, 0.9f, 8, 5f, 1f, 3f));
        infos.Add(new WeaponInfo(25, 0.8f, 10, 5f, 1f, 3f));
        infos.Add(new WeaponInfo(27, 0.7f, 10, 5f, 1f, 3f));
        infos.Add(new WeaponInfo(27, 0.6f, 12, 5f, 1f, 3f));
        infos.Add(new WeaponInfo(30, 0.5f, 15, 5f, 1f, 3f));
		
		return infos;
	}
	
	/// <summary>
	/// The third argument is fixed at 1 across all levels; the first rises from 50 to 80 and the
	/// fourth falls from 10 to 3.
	/// </summary>
	private static List<WeaponInfo> GetHowitzerInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(50, 1f, 1, 10f, 0.6f, 3f));
        infos.Add(new WeaponInfo(55, 1f, 1, 9f, 0.6f, 3f));
        infos.Add(new WeaponInfo(60, 1f, 1, 7f, 0.6f, 2.5f));
        infos.Add(new WeaponInfo(65, 1f, 1, 5f, 0.6f, 2.5f));
        infos.Add(new WeaponInfo(70, 1f, 1, 4f, 0.6f, 2f));
        infos.Add(new WeaponInfo(80, 1f, 1, 3f, 0.6f, 1.5f));
		
		return infos;
	}
	
	/// <summary>
	/// The second argument halves to 0.25 at level 1 and stays there. The fourth dips to 4 and then
	/// returns to 4.5 at level 5, so it does not fall at every level.
	/// </summary>
	private static List<WeaponInfo> GetRocketLauncherInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(10, 0.5f, 2, 5f, 0.01f, 3f));
        infos.Add(new WeaponInfo(10, 0.25f, 2, 4.5f, 0.01f, 3f));
        infos.Add(new WeaponInfo(11, 0.25f, 2, 4f, 0.01f, 2.5f));
        infos.Add(new WeaponInfo(12, 0.25f, 3, 4f, 0.01f, 2f));
        infos.Add(new WeaponInfo(13, 0.25f, 3, 4f, 0.01f, 2f));
        infos.Add(new WeaponInfo(15, 0.25f, 4, 4.5f, 0.01f, 1.5f));
		
		return infos;
	}
	
	/// <summary>
	/// The first argument rises by 10 per level, from 150 to 200, while the fourth falls by 1 per
	/// level, from 10 to 5.
	/// </summary>
	private static List<WeaponInfo> GetGaussianGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(150, 0.3f, 1, 10f, 0.01f, 3f));
        infos.Add(new WeaponInfo(160, 0.3f, 1, 9f, 0.01f, 2.5f));
        infos.Add(new WeaponInfo(170, 0.3f, 1, 8f, 0.01f, 2.5f));
        infos.Add(new WeaponInfo(180, 0.3f, 1, 7f, 0.01f, 2f));
        infos.Add(new WeaponInfo(190, 0.3f, 1, 6f, 0.01f, 2f));
        infos.Add(new WeaponInfo(200, 0.3f, 1, 5f, 0.01f, 1.5f));
		
		return infos;
	}
	
	/// <summary>
	/// The first argument steps 4, 4, 4, 6, 6, 8 and the third 5, 10, 10, 10, 15, 15; the last
	/// stays 0.5 at every level.
	/// </summary>
	private static List<WeaponInfo> GetIWS2000GunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(4, 1f, 5, 2f, 1f, 0.5f));
        infos.Add(new WeaponInfo(4, 1f, 10, 2f, 1f, 0.5f));
        infos.Add(new WeaponInfo(4, 0.7f, 10, 1.5f, 1f, 0.5f));
        infos.Add(new WeaponInfo(6, 0.7f, 10, 1.3f, 1f, 0.5f));
        infos.Add(new WeaponInfo(6, 0.5f, 15, 1.3f, 0.5f, 0.5f));
        infos.Add(new WeaponInfo(8, 0.5f, 15, 1f, 0.5f, 0.5f));
		
		return infos;
	}
	
	private static List<WeaponInfo> GetMortarGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(20, 1f, 1, 4f, 3f, 1.5f));
        infos.Add(new WeaponInfo(20, 1f, 1, 3.5f, 2f, 1.5f));
        infos.Add(new WeaponInfo(25, 1f, 1, 3f, 2f, 1.5f));
        infos.Add(new WeaponInfo(25, 1f, 1, 2.5f, 1f, 1.5f));
        infos.Add(new WeaponInfo(30, 1f, 1, 2f, 1f, 1.5f));
        infos.Add(new WeaponInfo(30, 1f, 1, 1.5f, 0.5f, 1f));
		
		return infos;
	}
	
	/// <summary>
	/// Only the first and last arguments vary: the first goes from 30 to 60, and the last drops
	/// from 3 to 2 at level 4.
	/// </summary>
	private static List<WeaponInfo> GetVrtxGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        infos.Add(new WeaponInfo(30f, 0.1f, 1, 0.1f, 0.001f, 3f));
        infos.Add(new WeaponInfo(35f, 0.1f, 1, 0.1f, 0.001f, 3f));
        infos.Add(new WeaponInfo(40f, 0.1f, 1, 0.1f, 0.001f, 3f));
        infos.Add(new WeaponInfo(45f, 0.1f, 1, 0.1f, 0.001f, 3f));
        infos.Add(new WeaponInfo(50f, 0.1f, 1, 0.1f, 0.001f, 2f));
        infos.Add(new WeaponInfo(60f, 0.1f, 1, 0.1f, 0.001f, 2f));
		
		return infos;
	}
	
	private static List<WeaponInfo> GetPlasmaGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		
        // The last column mixes the integers 2 and 1 with 1.5f, and all of them convert to the
        // same parameter type. The third argument steps 5, 7, 7, 9, 9, 12.
        infos.Add(new WeaponInfo(50, 1f , 5, 5f, 2f, 2));
        infos.Add(new WeaponInfo(55, 1f , 7, 4.5f, 2f, 2));
        infos.Add(new WeaponInfo(60, 0.7f , 7, 4f, 1f, 2));
        infos.Add(new WeaponInfo(65, 0.7f , 9, 3.5f, 1f, 1.5f));
        infos.Add(new WeaponInfo(70, 0.5f , 9, 3f, 0.5f, 1.5f));
        infos.Add(new WeaponInfo(80, 0.5f , 12, 2f, 0.5f, 1));
		
		return infos;
	}
}
