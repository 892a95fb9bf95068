/*
 * Maps each rank to an experience threshold, a localization key and a hit-point value, built once
 * in a static constructor. Callers look up thresholds and HP by rank, step to the next rank, or
 * find the rank for an experience total.
 */
using System.Collections.Generic;

public class RankInfo
{
    public int exp;
    public string nameKey;
    public int hp;

    public RankInfo(int exp, string nameKey, int hp)
    {
        this.exp = exp;
        this.nameKey = nameKey;
        this.hp = hp;
    }
}

public static class RankHelper
{
    private static readonly Dictionary<Rank, RankInfo> RankInfos;

    static RankHelper()
    {
        Dictionary<Rank, RankInfo> dictionaryToFill = new Dictionary<Rank, RankInfo>();

        dictionaryToFill.Add(Rank.Recruit, new RankInfo(0, "Rank_0", 1000));
        dictionaryToFill.Add(Rank.Corporal, new RankInfo(900, "Rank_1", 1100));
        dictionaryToFill.Add(Rank.Sergeant, new RankInfo(2000, "Rank_2", 1200));
        dictionaryToFill.Add(Rank.StaffSergeant, new RankInfo(4000, "Rank_3", 1300));
        dictionaryToFill.Add(Rank.OfficerThirdClass, new RankInfo(8000, "Rank_4", 1500));
        dictionaryToFill.Add(Rank.OfficerSecondClass, new RankInfo(16000, "Rank_5", 1600));
        dictionaryToFill.Add(Rank.OfficerFirstClass, new RankInfo(30000, "Rank_6", 1700));
        dictionaryToFill.Add(Rank.LieutenantJuniorGrade, new RankInfo(55000, "Rank_7", 1800));
        dictionaryToFill.Add(Rank.Lieutenant, new RankInfo(80000, "Rank_8", 1900));
        dictionaryToFill.Add(Rank.LieutenantCommander, new RankInfo(120000, "Rank_9", 2000));
        dictionaryToFill.Add(Rank.Captain, new RankInfo(180000, "Rank_10", 2200));
        dictionaryToFill.Add(Rank.Major, new RankInfo(270000, "Rank_11", 2300));
        dictionaryToFill.Add(Rank.LieutenantColonel, new RankInfo(420000, "Rank_12", 2400));
        dictionaryToFill.Add(Rank.Colonel, new RankInfo(610000, "Rank_13", 2500));
        dictionaryToFill.Add(Rank.General, new RankInfo(1000000, "Rank_14", 2700));
        dictionaryToFill.Add(Rank.GeneralArmy, new RankInfo(1500000, "Rank_15", 3000));
        dictionaryToFill.Add(Rank.Generalissimo, new RankInfo(2000000, "Rank_16", 3500));
        dictionaryToFill.Add(Rank.SupremeCommander, new RankInfo(3000000, "Rank_17", 4000));
        dictionaryToFill.Add(Rank.Overlord, new RankInfo(int.MaxValue, "Rank_18", 8000));

        RankInfos = dictionaryToFill;
    }

    public static Rank GetNextRank(Rank rank)
    {
        // Returns the enum value one above rank; Overlord maps to itself.
        return rank != Rank.Overlord ? (rank + 1) : Rank.Overlord;
    }

    /// <summary>
    /// Keeps the last visited entry whose threshold is strictly below experience. The table is
    /// added in ascending order, so 2000 gives Corporal and 2001 gives Sergeant. Zero or less gives
    /// Recruit. Overlord's int.MaxValue is never strictly below an int, so Overlord is never
    /// returned.
    /// </summary>
    public static Rank GetRankByExperience(int experience)
    {
        Rank rank = Rank.Recruit;

        foreach (var item in RankInfos)
        {
            if (item.Value.exp < experience)
                rank = item.Key;
        }

        return rank;
    }

    /// <summary>
    /// Like GetRankHP, this uses the dictionary indexer, so a rank missing from the table throws
    /// KeyNotFoundException.
    /// </summary>
    public static int GetRankXp(Rank rank)
    {
        return RankInfos[rank].exp;
    }

    public static int GetRankHP(Rank rank)
    {
        return RankInfos[rank].hp;
    }
}
