/*
 * Describes one group within a wave: how many units of each UnitName it holds, its rank, the delay
 * after the previous group and a preferred route subtype. It converts to and from attributes on an
 * XML element. Serealize writes one "<UnitName>_count" attribute per entry plus short keys for
 * delay, subtype and rank, and Deserialize reads them back into a new group.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Объект хранящий информацию о количестве юнитов в определённой группе волны
/// </summary>
public class WaveGroup
{
    public StageRank GroupRank;
    public Dictionary<UnitName, int> UnitsCount = new Dictionary<UnitName, int>();
    /// <summary>
    /// Recomputed on every read; for example, counts of 3 and 2 give 5.
    /// </summary>
    public int TotalUnitsCount { get { int t = 0; foreach (var c in UnitsCount) t += c.Value; return t; } }
    public float DelayFromPrevious;

    private bool foldOuted;

    /// <summary>
    /// Stays -1 unless it is set, or read from a non-empty attribute.
    /// </summary>
    public int prefferedRouteSubType = -1;

    public WaveGroup(StageRank rank)
    {
        GroupRank = rank;
        prefferedRouteSubType = -1;
    }

    private static string DelayFromPreviousAtt = "dfp";
    private static string PrefferedSubrouteAtt = "psr";
    private static string GroupRankAtt = "grr";

    public static void Serealize(ref XmlElement node, WaveGroup wg)
    {
        foreach (var units in wg.UnitsCount)
            node.SetAttribute(units.Key + "_count", units.Value.ToString());
        node.SetAttribute(DelayFromPreviousAtt, wg.DelayFromPrevious.ToString());
        node.SetAttribute(PrefferedSubrouteAtt, wg.prefferedRouteSubType.ToString());
        node.SetAttribute(GroupRankAtt, ((int)wg.GroupRank).ToString());
    }

    public static WaveGroup Deserialize(XmlElement node)
    {
        WaveGroup g = new WaveGroup(StageRank.Rank1);
        UnitName[] names = (UnitName[])Enum.GetValues(typeof(UnitName));
        int count = -1;
        // Every UnitName is tried, so only units whose count attribute parses appear in
        // UnitsCount; the rest are absent, not zero.
        foreach (UnitName name in names)
        {
            if (int.TryParse(node.GetAttribute(name + "_count"), out count))
            {
                if (g.UnitsCount.ContainsKey(name))
                {
                    g.UnitsCount[name] = count;
                }
                else
                {
                    g.UnitsCount.Add(name, count);
                }
            }
        }
        // A missing or unreadable delay leaves 0, because TryParse writes the default on failure.
        // The rank keeps the constructor's Rank1 unless its attribute parses.
        float.TryParse(node.GetAttribute(DelayFromPreviousAtt), out g.DelayFromPrevious);
        int rank = -1;
        if (int.TryParse(node.GetAttribute(GroupRankAtt), out rank))
            g.GroupRank = (StageRank)rank;
        if (!string.IsNullOrEmpty(node.GetAttribute(PrefferedSubrouteAtt)))
            int.TryParse(node.GetAttribute(PrefferedSubrouteAtt), out g.prefferedRouteSubType);

        return g;
    }
}
