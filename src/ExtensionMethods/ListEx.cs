/*
 * Extension helpers for the game's lists, sets and dictionaries: linear searches that return the
 * first match or null, maximum finders, free-slot lookups for pooled objects, and conversions of
 * product and purchase lists to id arrays or strings. Each search walks the collection in order
 * and stops at the first hit, so matching entries after it are never seen. The removal helpers
 * likewise remove only the first matching entry.
 */
using System.Collections.Generic;
using System.Text;
using Statistics;
using UnityEngine;

namespace ExtensionMethods
{
    public static class ListEx
    {
        /// <summary>
        /// Returns the entry with the highest stageIndex among those whose isCampaign equals the
        /// flag; on a tie the earlier entry stays because the comparison is strict. When nothing
        /// matches, a new default OpenedStageInfo is returned, never null.
        /// </summary>
        public static GameProgressStatistics.OpenedStageInfo Max(this List<GameProgressStatistics.OpenedStageInfo> list, bool isCampaign)
        {
            GameProgressStatistics.OpenedStageInfo maxStage = null;

            foreach (var osinfo in list)
            {
                if (osinfo.isCampaign == isCampaign)
                {
                    if (maxStage == null)
                    {
                        maxStage = osinfo;
                    }
                    // Also runs on the first match, where it compares the entry with itself and
                    // changes nothing.
                    if (maxStage.stageIndex < osinfo.stageIndex)
                    {
                        maxStage = osinfo;
                    }
                }
            }
            if (maxStage == null)
            {
                maxStage = new GameProgressStatistics.OpenedStageInfo();
            }
            return maxStage;
        }

        public static int Max(this List<int> list)
        {
            // An empty list therefore returns int.MinValue.
            int max = int.MinValue;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] > max)
                {
                    max = list[i];
                }
            }
            return max;
        }

        /// <summary>
        /// Matches on both the campaign flag and the stage index; returns null when no entry has
        /// both.
        /// </summary>
        public static GameProgressStatistics.OpenedStageInfo Find(this List<GameProgressStatistics.OpenedStageInfo> list, int StageIndex, bool isCampaign)
        {
            foreach (var osinfo in list)
            {
                if ((osinfo.isCampaign == isCampaign) && (osinfo.stageIndex == StageIndex))
                {
                    return osinfo;
                }
            }
            return null;
        }

        public static GameProgressStatistics.BonusStageInfo Find(this List<GameProgressStatistics.BonusStageInfo> list, int StageIndex)
        {
            foreach (var bsinfo in list)
            {
                if (bsinfo.stageIndex == StageIndex)
                {
                    return bsinfo;
                }
            }
            return null;
        }

        public static LevelMissionInformation Find(this List<LevelMissionInformation> list, Level LevelName)
        {
            foreach (var lminfo in list)
            {
                if (lminfo.LevelName == LevelName)
                {
                    return lminfo;
                }
            }
            return null;
        }

        public static StageInformation Find(this List<StageInformation> list, int stageIndex)
        {
            foreach (var stinfo in list)
            {
                if (stinfo.stageIndex == stageIndex)
                {
                    return stinfo;
                }
            }
            return null;
        }

        public static TriggerInformation Find(this List<TriggerInformation> list, string name, UnitName AffectUnits)
        {
            foreach (var trinfo in list)
            {
                if ((trinfo.Name == name) && (trinfo.AffectUnits == AffectUnits))
                {
                    return trinfo;
                }
            }
            return null;
        }

        public static GroundUnitObjective Find(this List<GroundUnitObjective> list, int objectiveIndex, GroundUnitObjectiveState state)
        {
            foreach (var obj in list)
            {
                if ((obj.ObjectiveState == state) && (obj.ObjectiveIndex == objectiveIndex))
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks a sprite in two passes: first any entry marked free, then any entry whose rank is
        /// below the given rank; null if neither pass finds one. Within each pass the order follows
        /// HashSet enumeration, so among several candidates any one may come back.
        /// </summary>
        public static HighRankUnitSpriteControl Free(this HashSet<HighRankUnitSpriteControl> hs, int rank)
        {
            foreach (var spr in hs)
            {
                if (spr.free)
                {
                    return spr;
                }
            }
            foreach (var spr in hs)
            {
                if (spr.rank < rank)
                {
                    return spr;
                }
            }
            return null;
        }

        public static string[] ToStringArray(this List<Product> products)
        {
            // Returns null for a null list, whereas ToIOSinAppString returns an empty string in
            // that case.
            if (products == null)
                return null;

            string[] res = new string[products.Count];
            for (int i = 0; i < products.Count; i++)
            {
                res[i] = products[i].BundleId;
            }

            return res;
        }

        /// <summary>
        /// Joins the BundleIds with commas, e.g. ids "a" and "b" give "a,b"; an empty list gives an
        /// empty string.
        /// </summary>
        public static string ToIOSinAppString(this List<Product> products)
        {
            if (products == null)
                return string.Empty;

            //init string builder with string for checking the receipt
            StringBuilder sb = new StringBuilder();

            //write all to string builder
            foreach (Product purchase in products)
            {
                sb.Append(purchase.BundleId + ",");
            }

            //remove the last comma
            string sbow = sb.ToString();

            if (sbow.Length > 0)
            {
                // Drops the comma appended after the last id; skipped when the list was empty.
                sbow = sbow.Remove(sbow.Length - 1);
            }

            return sbow;
        }

        /// <summary>
        /// Returns the first pooled weapon whose IsActive is false, or null when all are in use.
        /// </summary>
        public static AircraftSupportWeapon FirstFree(this List<AircraftSupportWeapon> cache)
        {
            foreach (var v in cache)
            {
                if (!v.IsActive)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as the list version, but which inactive effect is returned among several follows
        /// HashSet enumeration order.
        /// </summary>
        public static ExplosionEffect FirstFree(this HashSet<ExplosionEffect> cache)
        {
            foreach (var v in cache)
            {
                if (!v.IsActive)
                {
                    return v;
                }
            }
            return null;
        }

        public static bool ContainsKey(this List<KeyValuePair<ModifierEffect, int>> cache, ModifierEffect key)
        {
            foreach (var v in cache)
            {
                if (v.Key == key)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ContainsKey(this List<HelperEventContainer> cache, HelperEvents key)
        {
            foreach (var v in cache)
            {
                if (v.EventName == key)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ContainsKey(this List<KeyValuePair<AircraftSupportWeaponType, int>> cache, AircraftSupportWeaponType key)
        {
            foreach (var v in cache)
            {
                if (v.Key == key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks the enum up by its integer value, the same key form the Add overload below stores.
        /// </summary>
        public static bool ContainsKey(this Dictionary<int, PlayerWeaponStatistics> cache, PlayersWeapons key)
        {
            return cache.ContainsKey((int)key);
        }

        public static bool Contains(this List<DelayReceiptInfo> cache, string receipt64)
        {
            // A null cache is treated as empty and gives false.
            if (cache != null)
            {
                for (int i = 0; i < cache.Count; i++)
                {
                    if (cache[i].ReceiptData64 == receipt64)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The list must not be null, since foreach reads it directly.
        /// </summary>
        public static bool Contains(this List<Product> list, string buidleId)
        {
            foreach (var v in list)
            {
                if (v.BundleId == buidleId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the entries of usedList whose productIdentifier matches no BundleId in list; e.g.
        /// three used products of which two are found give 1. Repeats in usedList are counted each
        /// time.
        /// </summary>
        public static int ContainsDiffs(this List<Product> list, List<StoreKitProduct> usedList)
        {
            var contains = 0;
            foreach (var v in usedList)
            {
                if (Contains(list, v.productIdentifier))
                {
                    contains++;
                }

            }
            return usedList.Count - contains;
        }

        /// <summary>
        /// Removes only the first entry with that event name and returns at once, so the loop never
        /// continues after RemoveAt shifts the indices.
        /// </summary>
        public static void RemoveKey(this List<HelperEventContainer> cache, HelperEvents key)
        {
            for (int i = 0; i < cache.Count; i++)
            {
                if (cache[i].EventName == key)
                {
                    cache.RemoveAt(i);
                    return;
                }
            }
        }

        public static void Add(this Dictionary<int, PlayerWeaponStatistics> cache, PlayersWeapons key, PlayerWeaponStatistics value)
        {
            cache.Add((int)key, value);
        }

        /// <summary>
        /// Removes and returns the first entry with that receipt, or null when none matches or the
        /// cache is null.
        /// </summary>
        public static DelayReceiptInfo RemoveReturn(this List<DelayReceiptInfo> cache, string receipt64)
        {
            DelayReceiptInfo res = null;
            if (cache != null)
            {
                for (int i = 0; i < cache.Count; i++)
                {
                    if (cache[i].ReceiptData64 == receipt64)
                    {
                        res = cache[i];
                        cache.RemoveAt(i);
                        return res;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the reversed string one UTF-16 char at a time, e.g. "abc" gives "cba".
        /// </summary>
        public static string Reverse(this string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);

            for (int i = str.Length - 1; i >= 0; i--)
            {
                sb.Append(str[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Copies each productId in queue order, so the array lines up index by index with the
        /// list.
        /// </summary>
        public static string[] ToSkusArray(this List<GooglePurchase> consumeQueue)
        {
            string[] skus = new string[consumeQueue.Count];
            for (int i = 0; i < consumeQueue.Count; i++)
            {
                skus[i] = consumeQueue[i].productId;
            }

            return skus;
        }

        /// <summary>
        /// Removes only the first purchase with that productId.
        /// </summary>
        public static void RemoveSku(this List<GooglePurchase> consumeQueue, string sku)
        {
            for (int i = 0; i < consumeQueue.Count; i++)
            {
                if (consumeQueue[i].productId == sku)
                {
                    consumeQueue.RemoveAt(i);
                    break;
                }
            }
        }

    }
}
