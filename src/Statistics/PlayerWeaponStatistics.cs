using Statistics;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Text;

#region GroundUnitDetailedHitStats

namespace Statistics
{
    /// <summary>
    /// Per-unit hit and kill counters, stored under each UnitName in DetailedHits.
    /// </summary>
    public class GroundUnitDetailedHitStats
    {
        public GroundUnitDetailedHitStats() { }

        public int Hit { get; set; }
        public int Kill { get; set; }
    }
    #endregion
}
#region PlayerWeaponHitStats

namespace Statistics
{
    /// <summary>
    /// Detailed info about hits and kills of certain types of enemies
    /// </summary>
    public class PlayerWeaponHitStats
    {
        public PlayerWeaponHitStats() { }

        public int Hit { get; set; }
        public int Kill { get; set; }
    }
    #endregion
}
#region PlayerWeaponStatistics

namespace Statistics
{
    /// <summary>
    /// This class holds weapons statistics
    /// </summary>
    public class PlayerWeaponStatistics
    {
        /// <summary>
        /// Set to false only by the int constructors. Weapon then keeps its default value and is
        /// serialized as -1.
        /// </summary>
        private bool isPlayerWeapon = true;

        public PlayerWeaponStatistics(PlayersWeapons w)
        {
            Weapon = w;
            ShotCount = 0;            
            HitCount = 0;
            DetailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
        }

        public PlayerWeaponStatistics(int w)
        {
            isPlayerWeapon = false;
            ShotCount = 0;
            HitCount = 0;
            DetailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
        }

        /// <summary>
        /// The dictionary is stored as given and may be null; Hit creates a new one when needed.
        /// </summary>
        public PlayerWeaponStatistics(PlayersWeapons w, int shotCount, int hitCount, int killCount, Dictionary<UnitName, GroundUnitDetailedHitStats> detailedHits)
        {
            Weapon = w;
            ShotCount = shotCount;
            HitCount  = hitCount;
            DetailedHits = detailedHits;
            KillCount = killCount;
        }

        public PlayerWeaponStatistics(int shotCount, int hitCount, int killCount, Dictionary<UnitName, GroundUnitDetailedHitStats> detailedHits)
        {
            isPlayerWeapon = false;
            ShotCount = shotCount;
            HitCount = hitCount;
            DetailedHits = detailedHits;
            KillCount = killCount;
        }

        #region Properties

        /// <summary>
        /// These names form the stored XML format. Renaming one stops earlier saved statistics from
        /// being read back.
        /// </summary>
        public static string WeapStatNodeName = "weaponstat";
        public static string WeapStatWeapNameAtt = "wn";
        public static string WeapStatWeapShotCount = "wsc";
        public static string WeapStatWeapHitCount = "whc";
        public static string WeapStatWeapkillCount = "wkc";
        public static string WeapAttDetailedHitNamePrefix = "hitunit_";
        public static string WeapAttDetailedkillNamePrefix = "killunit_";

        public PlayersWeapons Weapon { get; private set; }
        public bool IsPlayerWeapon { get { return isPlayerWeapon; } }

        /// <summary>
        /// This contains how many shots the player have fired out of this weapon
        /// </summary>
        public int ShotCount { get; private set; }

        /// <summary>
        /// Totla hit count of the weapon. This count will be >= so ShotCount
        /// </summary>
        public int HitCount { get; private set; }

        /// <summary>
        /// Total count of enemy kills with this weapon. Also count explicit
        /// enemy destructions with another ground weapons
        /// </summary>
        public int KillCount { get; private set; }

        /// <summary>
        /// This parameter contains detailed information about what units and how many
        /// times were hited by this weapon
        /// </summary>
        public Dictionary<UnitName, GroundUnitDetailedHitStats> DetailedHits { get; private set; }

        /// <summary>
        /// This value will contain hit percentage of this weapon. If no shots was made
        /// this value will be 0
        /// </summary>
        public int PercentAccuracy
        {
            get
            {
                if (ShotCount > 0)
                {
                    // Integer division truncates: 2 hits out of 3 shots gives 66. The clamp caps
                    // the value at 100 because HitCount may exceed ShotCount.
                    return Mathf.Clamp((HitCount * 100) / ShotCount, 0, 100);
                }
                return 0;
            }
        }

        #endregion

        #region Weapon Statistics Gathering Methods

        /// <summary>
        /// Call this method when you shoot out of this ground weapon
        /// </summary>
        public void Shoot()
        {
            ShotCount++;
        }

        /// <summary>
        /// This public method is called when our ground weapon hits enemy ground unit
        /// in the direct visibility area
        /// </summary>
        public void Hit(UnitName unit, bool destroy)
        {
            // The first hit on a unit creates its entry. A kill is counted only together with a
            // hit.
            HitCount++;
            if (DetailedHits == null)
                DetailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
            if (!DetailedHits.ContainsKey(unit))
                DetailedHits.Add(unit, new GroundUnitDetailedHitStats());
            DetailedHits[unit].Hit++;

            if (destroy)
            {
                DetailedHits[unit].Kill++;
                KillCount++;
            }
        }

        #endregion

        #region Serealizations/deserealization


        /// <summary>
        /// Writes one self-closing element whose per-unit attributes are named by the UnitName int
        /// value, e.g. &lt;weaponstat wn="3" wsc="10" whc="4" wkc="1" hitunit_2 = "4" killunit_2 =
        /// "1" /&gt;.
        /// </summary>
        public String Serealize()
        {
            StringBuilder res = new StringBuilder();           
            res.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\" {7}=\"{8}\" ",
                             WeapStatNodeName, 
                             WeapStatWeapNameAtt, IsPlayerWeapon? (int)Weapon : -1,
                             WeapStatWeapShotCount, ShotCount,
                             WeapStatWeapHitCount, HitCount,
                             WeapStatWeapkillCount, KillCount);

            if (DetailedHits != null)
            {
                foreach(var d in DetailedHits)
                {
                    res.AppendFormat("{0} = \"{1}\" {2} = \"{3}\" ",
                                     WeapAttDetailedHitNamePrefix + ((int)d.Key).ToString(), d.Value.Hit,
                                     WeapAttDetailedkillNamePrefix + ((int)d.Key).ToString(), d.Value.Kill);
                }
            }
            res.AppendFormat("/>");
            return res.ToString();
        }

        /// <summary>
        /// Static method creates object instance based on deserealized xml node
        /// Before calling this method you have to check if passed xmlneode contains
        /// proper root node. this method does not validate this
        /// </summary>
        /// <param name="weaponStatNode">This is an xmlNode with root "weaponstat" node</param>
        /// <returns>Deserealized player weapon instance. Can be null if weaponStatNode == null</returns>
        public static PlayerWeaponStatistics Deserialize(XmlElement weaponStatNode)
        {
            if (weaponStatNode == null)
                return null;

            // Used only for player weapons. The non-player constructor ignores it.
            PlayersWeapons weapon = PlayersWeapons.RPK;
            int hitCount = -1, shotCount = -1, killCount = -1, parsedInt = -1;
            Dictionary<UnitName, GroundUnitDetailedHitStats> detailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
            int generalHitCount = -1;
            bool isPlayerWeapon = true;
            // A missing or non-numeric weapon attribute gives null.
            if (int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapNameAtt), out parsedInt))
            {
                if (parsedInt < 0)
                    isPlayerWeapon = false;
                else
                    weapon = (PlayersWeapons)parsedInt;
            }
            else 
                return null;
            // TryParse writes 0 on failure, so a missing count becomes 0 rather than the -1 set
            // above.
            int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapShotCount), out shotCount);
            int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapHitCount), out hitCount);
            int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapkillCount), out killCount);
            // Only values defined in UnitName are looked up, so attributes for other numbers are
            // ignored.
            Array unitZ = Enum.GetValues(typeof(UnitName));
            foreach (UnitName u in unitZ)
            {
                if (int.TryParse(weaponStatNode.GetAttribute(WeapAttDetailedHitNamePrefix + ((int)u).ToString()), out parsedInt))
                {
                    if (!detailedHits.ContainsKey(u))
                        detailedHits.Add(u, new GroundUnitDetailedHitStats());
                    detailedHits[u].Hit = parsedInt;
                    generalHitCount += parsedInt;
                }
                if (int.TryParse(weaponStatNode.GetAttribute(WeapAttDetailedkillNamePrefix + ((int)u).ToString()), out parsedInt))
                {
                    if (!detailedHits.ContainsKey(u))
                        detailedHits.Add(u, new GroundUnitDetailedHitStats());
                    detailedHits[u].Kill = parsedInt;
                }
            }
            if (generalHitCount > hitCount)
                hitCount = generalHitCount;

            // A negative weapon attribute selects the non-player constructor.
            return isPlayerWeapon? new PlayerWeaponStatistics(weapon, shotCount, hitCount, killCount, detailedHits) :
                                   new PlayerWeaponStatistics(shotCount, hitCount, killCount, detailedHits);
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            return (IsPlayerWeapon? "Weapon: " + Weapon.ToString() : "Supports ") + " Kill count: " + KillCount + " Shot count: " + ShotCount + " Hit count: " + HitCount;
        }

        #endregion
    }
    #endregion
}
