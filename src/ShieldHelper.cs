/*
 * Holds a static table of shield stats for each upgrade level, built once in the static
 * constructor. Only Energy has entries, with five levels from 0 to 4. GetMaxLvl and GetInfo index
 * into the table, so they throw for a type without entries or a level outside 0..max.
 * GetLocalizeKey and GetSpriteName return fixed strings for Energy, and for any other type they
 * log an error and return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldHelper
{
    private static readonly Dictionary<ShieldType, List<Shield>> UpgradeShiledInfo;

    static ShieldHelper()
    {
        UpgradeShiledInfo = new Dictionary<ShieldType, List<Shield>>();
        UpgradeShiledInfo.Add(ShieldType.Energy, GetEnergyInfo());
    }

    private static List<Shield> GetEnergyInfo()
    {
        List<Shield> res = new List<Shield>(5);

        // List position is the level index. Arguments are capacity, timeout, speed and level.
        res.Add(new Shield(500, 10, 50, 0));
        res.Add(new Shield(1000, 8, 90, 1));
        res.Add(new Shield(1500, 6, 130, 2));
        res.Add(new Shield(2000, 5, 180, 3));
        res.Add(new Shield(2500, 5, 220, 4));

        return res;
    }

    public static int GetMaxLvl( ShieldType type )
    {
        return UpgradeShiledInfo[type].Count - 1;
    }

    public static Shield GetInfo( ShieldType shieldType, int lvl )
    {
        // Returns the stored Shield object itself, so calling Hit or Update on it changes the
        // table entry.
        return UpgradeShiledInfo[shieldType][lvl];
    }
    
    public static string GetLocalizeKey(ShieldType shieldType)
    {
        switch (shieldType)
        {
            case ShieldType.Energy :
                return "energy_shield_mk1";
        }
        
        Debug.LogError("No localization set for shield type:"+shieldType.ToString());
        return null;
    }

    public static string GetSpriteName(ShieldType shieldType)
    {
        switch (shieldType)
        {
            case ShieldType.Energy:
                return "Energy_icon_small";
        }

        Debug.LogError("No sprite set for shield type:" + shieldType.ToString());
        return null;
    }
}
