/*
 * Keeps per-weapon shot, hit and kill counts plus per-unit hit and kill tallies, and converts them
 * to and from a single XML element. Counters only grow through Shoot and Hit. Serealize writes the
 * weapon and counts as integer attributes, and Deserialize reads them back, requiring the weapon
 * attribute and treating other missing or unparsable counts as zero. The static strings are the
 * element and attribute names both directions share, so changing one stops previously saved data
 * from being read.
 */
namespace Statistics
{	
	using UnityEngine;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.Xml;
	using System;
	using System.Text;
		
    public class WeaponStatistics
    {  
		#region Basic members
		public static string WeapStatNodeName = "weaponstat";
		public static string WeapStatWeapNameAtt = "wn";
		public static string WeapStatWeapShotCount = "wsc";
		public static string WeapStatWeapHitCount = "whc";
		public static string WeapStatWeapkillCount= "wkc";
		/// <summary>
		/// Per-unit attribute names append the unit's integer enum value, e.g. hitunit_3 and
		/// killunit_3.
		/// </summary>
		public static string WeapAttDetailedHitNamePrefix = "hitunit_";
		public static string WeapAttDetailedkillNamePrefix = "killunit_";		
		#endregion
		
		#region Properties
		public PlayersWeapons Weapon	{ get; private set; }
		public int ShotCount			{ get; private set; }
		public int HitCount				{ get; private set; }
		public int KillCount			{get; private set; }
		public Dictionary<UnitName, GroundUnitDetailedHitStats> DetailedHits { get; private set; }
		#endregion
		
		#region other members
		public int PercentAccuracy
		{ 
			get 
			{
				 // Integer division truncates: 7 hits from 9 shots give 700 / 9 = 77; with no
				 // shots the result is 0 rather than a division by zero.
				 return (ShotCount > 0) ? Mathf.Clamp((HitCount * 100) / ShotCount, 0, 100) : 0 ; 
			}
		}
		
		#endregion
		
		#region Methods
		public WeaponStatistics(PlayersWeapons w)
		{
			Weapon = w;
			// KillCount keeps its default of 0.
			ShotCount = 0;
			HitCount = 0;
			DetailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
		}
		public WeaponStatistics(PlayersWeapons w, int shotCount, int hitCount, int killCount, Dictionary<UnitName, GroundUnitDetailedHitStats> detailedHits)
		{
			Weapon = w;
			ShotCount = shotCount;
			HitCount = hitCount;
			// The dictionary reference is stored as given and may be null; Hit and Serealize both
			// handle that.
			DetailedHits = detailedHits;
			KillCount = killCount;			
		}		
		
		public void Shoot()
		{
			ShotCount++;
		}
		public void Hit(UnitName unit, bool destroy)
		{
			HitCount++;
			// Created lazily because the second constructor may have stored null.
			if (DetailedHits == null)
			{
				DetailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
			}
			
			if (!DetailedHits.ContainsKey(unit))
			{
				DetailedHits.Add(unit, new GroundUnitDetailedHitStats());
			}
			
			DetailedHits[unit].Hit++;
			
			// A kill is recorded on top of the hit already counted, so kills recorded here never
			// exceed hits.
			if (destroy)
			{
				DetailedHits[unit].Kill++;
				KillCount++;	
			}
		}
				
		public string Serealize()
		{
			StringBuilder s = new StringBuilder();			
			
			// Builds the element text by hand; the weapon is written as its integer value and the
			// tag stays open for the per-unit attributes.
			s.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\" {7}=\"{8}\" ", 
			               WeapStatNodeName, WeapStatWeapNameAtt, (int)Weapon,
			               WeapStatWeapShotCount, ShotCount,
			               WeapStatWeapHitCount, HitCount,
			               WeapStatWeapkillCount, KillCount);
						
			if (DetailedHits != null)
			{
				foreach(KeyValuePair<UnitName, GroundUnitDetailedHitStats> item in DetailedHits)
				{
					// Spaces around '=' are valid XML attribute syntax; units without an entry
					// write no attributes.
					s.AppendFormat("{0} = \"{1}\" {2} = \"{3}\" ", 
					               WeapAttDetailedHitNamePrefix + ((int)item.Key).ToString(), item.Value.Hit, 
					               WeapAttDetailedkillNamePrefix + ((int)item.Key).ToString(), item.Value.Kill);
				}
			}
			
			s.AppendFormat("/>");
			
			return s.ToString();
		}
				
		public static WeaponStatistics Deserialize(XmlElement weaponStatNode)
		{
			if (weaponStatNode == null)
			{
				return null;
			}
			
			PlayersWeapons weap = PlayersWeapons.RPK;
			// These -1 starting values never survive: GetAttribute returns an empty string for a
			// missing attribute, and a failed int.TryParse sets its output to 0.
			int rightHit = -1;
			int shotCount = -1;
			int killCount = -1;
			Dictionary<UnitName, GroundUnitDetailedHitStats> detailedHits = new Dictionary<UnitName, GroundUnitDetailedHitStats>();
			int value = -1;
			
			if (int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapNameAtt), out value))
			{
				weap = (PlayersWeapons)value;
			}
			else
			{
				//no weapon no stat
				return null;
			}
			
			int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapShotCount), out shotCount);			
			int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapHitCount), out rightHit);
			int.TryParse(weaponStatNode.GetAttribute(WeapStatWeapkillCount), out killCount);
			
						
			Array unitValues = Enum.GetValues(typeof(UnitName));
			// Probes both attribute names for every UnitName value; an entry is created only when
			// at least one is present, and the absent counter keeps its default.
			foreach(UnitName unit in unitValues)
			{
				if (int.TryParse(weaponStatNode.GetAttribute(WeapAttDetailedHitNamePrefix + ((int)unit).ToString()), out value))
				{
					if (!detailedHits.ContainsKey(unit))
					{
						detailedHits.Add(unit, new GroundUnitDetailedHitStats());
					}
					
					detailedHits[unit].Hit = value;					
				}
				
				if (int.TryParse(weaponStatNode.GetAttribute(WeapAttDetailedkillNamePrefix + ((int)unit).ToString()), out value))
				{
					if (!detailedHits.ContainsKey(unit))
					{
						detailedHits.Add(unit, new GroundUnitDetailedHitStats());
					}
					
					detailedHits[unit].Kill = value;					
				}
			}
			
			// Counts come back as stored, with any absent or unparsable count read as 0.
			return new WeaponStatistics(weap ,shotCount, rightHit, killCount, detailedHits);
		}
		#endregion		
	}
}
