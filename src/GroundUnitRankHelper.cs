/*
 * Static lookup tables per unit type: per-rank bonuses are held in a dictionary, and base health,
 * experience and money are chosen by switch statements. Each GroundUnitRankInfo is scaled by
 * Difficulty.Multiplier when it is constructed, so the dictionary holds values fixed at the moment
 * the static constructor runs. Experience and money are scaled on every call and clamped to at
 * least 1. Health is returned unscaled.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundUnitRankHelper

{

    /// <summary>
    /// Each UnitName appears at most once, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    static Dictionary<UnitName, GroundUnitRankInfo> RankInfos;
    static GroundUnitRankHelper()
    {
        // Runs once before the class is first used, so GetUnitRankInfo always sees a filled
        // dictionary.
        RankInfos = new Dictionary<UnitName, GroundUnitRankInfo>();
        {
            // The arguments are the hp, damage, experience and money bonuses, in that order.
            RankInfos.Add(UnitName.Soldier, new GroundUnitRankInfo(0.5f, 2f, 1f, 0.5f));
            RankInfos.Add(UnitName.Engineer, new GroundUnitRankInfo(2, 0, 2, 1f));
            RankInfos.Add(UnitName.Hummer, new GroundUnitRankInfo(5, 3, 2, 5f));
            RankInfos.Add(UnitName.LPTV7, new GroundUnitRankInfo(4, 3, 2, 6f));
            RankInfos.Add(UnitName.Abrams, new GroundUnitRankInfo(5, 20, 10, 10));
            RankInfos.Add(UnitName.M109, new GroundUnitRankInfo(5, 30, 7, 13));
            RankInfos.Add(UnitName.Destroyer, new GroundUnitRankInfo(10,20,10,20));
            RankInfos.Add(UnitName.Apache, new GroundUnitRankInfo(5, 15, 10, 20));
            RankInfos.Add(UnitName.Gepard, new GroundUnitRankInfo(10, 20, 10, 20));
            RankInfos.Add(UnitName.Giant, new GroundUnitRankInfo(500, 20, 0, 0));
            RankInfos.Add(UnitName.Any, new GroundUnitRankInfo(0, 0, 0, 0));
            RankInfos.Add(UnitName.Apocalypsis, new GroundUnitRankInfo(6, 20, 10, 20));
            RankInfos.Add(UnitName.BRDM, new GroundUnitRankInfo(5, 3, 2, 5));
            RankInfos.Add(UnitName.BTR, new GroundUnitRankInfo(4, 3, 2, 6));
            RankInfos.Add(UnitName.Buster, new GroundUnitRankInfo(5, 10, 5, 10));
            RankInfos.Add(UnitName.MSTA, new GroundUnitRankInfo(5, 30, 7, 13));
            RankInfos.Add(UnitName.Gaz66, new GroundUnitRankInfo(2, 0, 2, 1));
            RankInfos.Add(UnitName.InfantryMoto, new GroundUnitRankInfo(0.5f, 2f, 1f, 0.5f));
            RankInfos.Add(UnitName.T80, new GroundUnitRankInfo(5, 20, 10, 10));
            RankInfos.Add(UnitName.Lightning, new GroundUnitRankInfo(10, 30, 20, 20));
            RankInfos.Add(UnitName.President, new GroundUnitRankInfo(20, 30 ,40, 30));
            RankInfos.Add(UnitName.AlienEgineerAchivement, new GroundUnitRankInfo(0, 0, 0, 0));
        }
    }

    /// <summary>
    /// An unknown unit is logged as an error and gets a new all-zero info rather than null, so
    /// callers need no null check.
    /// </summary>
    public static GroundUnitRankInfo GetUnitRankInfo(UnitName unit)
    {
        if (RankInfos.ContainsKey(unit))
            return RankInfos[unit];

        Debug.LogError("Can't get unit rank info cause unit name \" " + unit + "\" not found");
        return new GroundUnitRankInfo(0,0,0,0);
    }



	/// <summary>
	/// Units not listed keep the default of 1, and Any returns -1. Unlike the experience and money
	/// lookups, this result is neither scaled by difficulty nor clamped.
	/// </summary>
	public static float GetInitialHealthInfo(UnitName unit)
	{
        float result = 1;
		switch(unit){
			case UnitName.Apache: result = 45; break;
			case UnitName.Abrams: result = 80; break;
			case UnitName.Destroyer: result = 100; break;
			case UnitName.Engineer: result = 5; break;
			case UnitName.Hummer: result = 20; break;
			case UnitName.LPTV7: result = 35; break;
			case UnitName.M109: result = 50; break;
			case UnitName.Soldier: result = 1; break;
			case UnitName.Gepard: result = 110; break;
			case UnitName.Giant: result = 5000; break;
			case UnitName.Any: result =  -1; break;
			case UnitName.Apocalypsis: result =  80; break;
            case UnitName.BRDM: result = 25; break;
            case UnitName.BTR: result = 30; break;
            case UnitName.Buster: result = 50; break;
            case UnitName.Gaz66: result =  5;break;
            case UnitName.InfantryMoto: result = 1;break;
            case UnitName.T80: result = 80; break;
            case UnitName.MSTA: result = 50; break;
            case UnitName.Lightning: result = 300; break;
            case UnitName.President: result = 1000; break;
            case UnitName.AlienEgineerAchivement: result = 10; break;
		}

		return result;
	}



    /// <summary>
    /// The value is kept as a float so it can be scaled before truncation. For example, Apache's
    /// 100 with a multiplier of 1.5 gives 150. Any's -1 is clamped up to 1. Unlisted units,
    /// including AlienEgineerAchivement, start from 1 before scaling.
    /// </summary>
    public static int GetInitialExpInfo(UnitName unit)
    {
        float result = 1;
        switch (unit)
        {
            case UnitName.Apache: result = 100; break;
            case UnitName.Abrams: result = 20; break;
            case UnitName.Destroyer: result = 30; break;
            case UnitName.Engineer: result = 5; break;
            case UnitName.Hummer: result = 15; break;
            case UnitName.LPTV7: result = 7; break;
            case UnitName.M109: result = 15; break;
            case UnitName.Soldier: result = 2; break;
            case UnitName.Gepard: result = 150; break;
            case UnitName.Giant: result = 3000; break;
            case UnitName.Any: result =  -1; break;
            case UnitName.Apocalypsis: result = 60; break;
            case UnitName.BRDM: result = 10; break;
            case UnitName.BTR: result = 15; break;
            case UnitName.Buster: result = 30; break;
            case UnitName.Gaz66: result =  10;break;
            case UnitName.InfantryMoto: result = 5;break;
            case UnitName.T80: result = 40; break;
            case UnitName.MSTA: result = 25; break;
            case UnitName.Lightning: result = 350; break;
            case UnitName.President: result = 2000; break;
        }

        // The clamp keeps the value at least 1 before the cast truncates toward zero, so a
        // multiplier below 1 can never yield 0 or a negative reward.
        return (int)Mathf.Clamp(result * Difficulty.Multiplier, 1, float.MaxValue);
    }


    /// <summary>
    /// Has the same shape as GetInitialExpInfo but uses money values. AlienEgineerAchivement again
    /// falls through to the default of 1.
    /// </summary>
    public static int GetInitialMoneyInfo(UnitName unit)
    {
        float result = 1;
        switch (unit)
        {
            case UnitName.Apache: result = 100; break;
            case UnitName.Abrams: result = 50; break;
            case UnitName.Destroyer: result = 100; break;
            case UnitName.Engineer: result = 5; break;
            case UnitName.Hummer: result = 5; break;
            case UnitName.LPTV7: result = 20; break;
            case UnitName.M109: result = 70; break;
            case UnitName.Soldier: result = 1; break;
            case UnitName.Gepard: result = 150; break;
            case UnitName.Giant: result = 2000; break;
            case UnitName.Any: result =  -1; break;
            case UnitName.Apocalypsis: result = 100; break;
            case UnitName.BRDM: result = 20; break;
            case UnitName.BTR: result = 25; break;
            case UnitName.Buster: result = 60; break;
            case UnitName.Gaz66: result =  5;break;
            case UnitName.InfantryMoto: result = 5;break;
            case UnitName.T80: result = 50; break;
            case UnitName.MSTA: result = 70; break;
            case UnitName.Lightning: result = 300; break;
            case UnitName.President: result = 2000; break;
        }

        // For example, Soldier's 1 with a multiplier of 0.5 gives 0.5, which is clamped to 1.
        return (int)Mathf.Clamp(result * Difficulty.Multiplier, 1, float.MaxValue);
    }
}

/// <summary>
/// Holds a set of per-rank bonuses. Each field is its constructor argument times
/// Difficulty.Multiplier as read at construction, so a later change to the multiplier does not
/// alter an existing instance.
/// </summary>
public class GroundUnitRankInfo
{
    public float HPIncrease;
    public float DamageIncrease;
    public float ExperienceIncrease;
    public float MoneyIncrease;

    public GroundUnitRankInfo(float hp, float dmg, float exp, float mon)
    {
        // For example, Hummer's hp of 5 with a multiplier of 2 is stored as 10.
        HPIncrease = hp * Difficulty.Multiplier;
        DamageIncrease = dmg * Difficulty.Multiplier;
        ExperienceIncrease = exp * Difficulty.Multiplier;
        MoneyIncrease = mon * Difficulty.Multiplier;
    }
}
