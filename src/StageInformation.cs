using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using UnityEngine;

using ExtensionMethods;

[System.Serializable]
public class StageInformation
{
	public StageRank 				Rank;
	public int 						stageIndex;
	public int 						startWave;
	public UIAtlas					atlas;
	public string 					atlasPrefabPath;
	public string 					selectedSpriteName;
	public Level 					StageLevel;

	public bool 					isCampaignStage;
	public bool						isTimekillerStage;

	/// <summary>
	/// weapons used in campaign stages (null if timekiller)
	/// </summary>
	public List<PlayersWeapons>		StageWeapons;
	
	/// <summary>
	/// supports for campaign stages
	/// </summary>
	public List<KeyValuePair<AircraftSupportWeaponType, int>>	StageSupports = new List<KeyValuePair<AircraftSupportWeaponType, int>>();

	/// <summary>
	/// modifiers for campaign stages (null if timekiller)
	/// </summary>
	public List<KeyValuePair<ModifierEffect, int>>		StageModifiers;

	/// <summary>
	/// helper events of the stage
	/// </summary>
	public List<HelperEventContainer>		StageHelperEvents;



	/// <summary>
	/// do not use in timekiller
	/// </summary>
	public List<Bonus> 				stageBonuses = new List<Bonus>();

	/// <summary>
	/// Briefing info for description to start stage window
	/// Do not use in Timekiller
	/// </summary>
	public string					briefingInfo = "Enter briefing here";

	public string					stageName = "EnterNameHere";
  public Dictionary<int, List<WaveGroup>> 	StageWaves = new Dictionary<int, List<WaveGroup>>();
	
	public Dictionary<int, List<TriggerInformation>>	StageTriggersPerSector = new Dictionary<int, List<TriggerInformation>>();

	/// <summary>
	/// int.MaxValue is the value used when the "ds" attribute is absent or does not parse.
	/// </summary>
	public int						DeathSector = int.MaxValue;

	#region fold out vars
	private bool 						foldOutMain = false;
	private bool						foldOutSW = false;
	private bool						foldOutTR = false;
	private int 						foldOutedSectorIndex = -1;
	private int							foldOutWGIndex = -1;
	private UnityEngine.GUIContent 		triggerGUIContent;
	private float						stExp;
	private float						stMoney;

	#endregion
	#region Config tags


	public static string TagStage = "Stage";
	public static string TagWave = "Wave";
	public static string TagGroup = "Group";
	public static string TagTriggers = "Triggers";


	public static string StageIdAttr = "stageId";
	public static string WaveIndAttr = "waveInd";
	public static string GroupIdAttr = "groupId";

	public static string BriefingAttr		= "briefingText";
	public static string StageAchievAttr 	= "achievements";
	public static string StageWeaponsAttr	= "stageWeapons";
	public static string StageSupportAttr	= "stageSupport";
	public static string StageModifsAttr	= "stageModifs";
	public static string StageHelpersAttr	= "stageHelpers";
	public static string StageRankAttr		= "stageRank";
	public static string StageNameAttr 		= "stageName";
	public static string StageAtlasPrefabPathAtt = "atlasprefabpath";
	public static string StageSpriteNameAtt = "spritename";
	public static string StageLevelNameAtt = "levelname";
	public static string DeathSectorAtt = "ds";
	public static string IsCampaignStageAtt = "ics";
	#endregion

	public StageInformation(bool isCampaign, Level levelName)
	{
		if (isCampaign)
		{
			StageWeapons = new List<PlayersWeapons>();
			StageSupports = new List<KeyValuePair<AircraftSupportWeaponType, int>>();
		}

		isCampaignStage = isCampaign;
	}

    /// <summary>
    /// Picks the smallest index that is not used by any stage in alreadyHave, e.g. existing 0,1,3
    /// gives 2.
    /// </summary>
    public StageInformation(List<StageInformation> alreadyHave, bool isCampaign, Level levelName)
    {
        // finding first index:
        int counter = 0;

        List<int> alreadyHaveIndexes = new List<int>(alreadyHave.Count);
        foreach (StageInformation info in alreadyHave)
        {
            alreadyHaveIndexes.Add(info.stageIndex);
        }
        
        // Contains is a linear scan, so this loop is quadratic in the number of stages.
        while (alreadyHaveIndexes.Contains(counter))
        {
			counter ++;
		};

		stageIndex = counter;

        if (isCampaign)
        {
            StageWeapons = new List<PlayersWeapons>();
            StageSupports = new List<KeyValuePair<AircraftSupportWeaponType, int>>();
        }
		
		isCampaignStage = isCampaign;
    }

    public List<Bonus> GetBonuses() { return stageBonuses; }

    #region Serialization
	
	/// <summary>
	/// create or Reformat serialized Element: walk through All waves and writed serialized else creates new node and
	/// serializes all groups
	/// </summary>
	public static void Serealize(ref XmlDocument document, ref XmlElement parent, StageInformation StageInfo)
	{
        // The stage node is matched by stageId, so serializing the same stage again updates the
        // existing node instead of adding a second one.
        XmlElement StageElement = FindOrCreateStageNode(ref document, ref parent, StageInfo.stageIndex);

		SerealizeInfo		(ref StageElement, StageInfo);
		SerealizeWaves		(ref document, ref StageElement, StageInfo.StageWaves);
		SerealizeTriggers	(ref document, ref StageElement, StageInfo.StageTriggersPerSector);
	}

    public static StageInformation Deserialize(XmlElement stageInfoNode, bool isCampaign)
    {
        // The constructor is called with isCampaign false so no lists are created here. Each list
        // is filled or defaulted below, once the stage type is known.
        StageInformation res = new StageInformation(false, Level.Menu);
        // index:
        int.TryParse(stageInfoNode.GetAttribute(StageIdAttr), out res.stageIndex);

        res.briefingInfo = stageInfoNode.GetAttribute(BriefingAttr);

        res.stageName = stageInfoNode.GetAttribute(StageNameAttr);

        // atlas attribute:
        string resourcePath = stageInfoNode.GetAttribute(StageAtlasPrefabPathAtt);
        // A missing atlas path leaves atlas null without logging. A path that Resources.Load
        // cannot resolve logs an error and also leaves atlas null.
        if (resourcePath != string.Empty)
        {
            GameObject g_res = (GameObject)(Resources.Load(resourcePath, typeof(GameObject)));
            if (g_res != null)
            {
                res.atlas = g_res.GetComponent<UIAtlas>();
            }
            else
            {
                Debug.LogError("Can't locate atlas form path: \"" + resourcePath + "\"!!! Check its path! must be in any \"/Resources/\" folder");
            }
        }

        res.selectedSpriteName = stageInfoNode.GetAttribute(StageSpriteNameAtt);

		// Rank, level and death sector keep their current values when the attribute is missing or
		// not an integer. DeathSector then stays int.MaxValue.
		int tmpInt = -1;
        if (int.TryParse(stageInfoNode.GetAttribute(StageRankAttr), out tmpInt))
        {// set only if parses
            res.Rank = (StageRank)tmpInt;
        }

	    if (int.TryParse(stageInfoNode.GetAttribute(StageLevelNameAtt), out tmpInt))
	    {
	        res.StageLevel = (Level)tmpInt;
	    }

		if (int.TryParse(stageInfoNode.GetAttribute(DeathSectorAtt), out tmpInt))
		{
			res.DeathSector = tmpInt;
		}
		
		bool tmpBool = false;
		
		// The stored "ics" attribute takes precedence. The isCampaign argument only applies when
		// the attribute is missing or does not parse as a bool.
		if (bool.TryParse(stageInfoNode.GetAttribute(IsCampaignStageAtt), out tmpBool))
		{
			res.isCampaignStage = tmpBool;
		}
		else
		{
			res.isCampaignStage = isCampaign;
		}
        // achis:

        res.stageBonuses	= DeserializeAchievements(stageInfoNode);

        // waves:

        res.StageWaves = DeserializeStageWaves(stageInfoNode);
        
        // triggers:
        
        res.StageTriggersPerSector = DeserializeStageTriggers(stageInfoNode);
		
		// weapons
		res.StageWeapons = DeserializeWeapons(stageInfoNode);
		// Campaign stages always end up with non-null weapons, supports and modifiers lists. Other
		// stages keep null when the attribute is missing.
		if (res.StageWeapons == null && res.isCampaignStage)
		{
			res.StageWeapons = new List<PlayersWeapons>();
		}
		
		// supports
		res.StageSupports = DeserializeSupport(stageInfoNode);
		if (res.StageSupports == null && res.isCampaignStage)
		{
			res.StageSupports = new List<KeyValuePair<AircraftSupportWeaponType, int>>();
		}

		// modifiers
		res.StageModifiers = DeserializeModifiers(stageInfoNode);
		if (res.StageModifiers == null && res.isCampaignStage)
		{
			res.StageModifiers = new List<KeyValuePair<ModifierEffect, int>>();
		}

		// helper events:
		res.StageHelperEvents = DeserializeHelpers(stageInfoNode);
		// Helper events are the one list that is never left null, whatever the stage type.
		if (res.StageHelperEvents == null)
		{
			res.StageHelperEvents = new List<HelperEventContainer>();
		}

		return res;
    }

	#endregion

	#region helpers methods
	public override string ToString()
	{
		// The campaign flag is checked before the time-killer flag, so a stage with both set is
		// labelled as campaign.
		return (isCampaignStage ? "campaign: " : isTimekillerStage? "Time killer: " :
                "survival: ") + stageName + " " + stageIndex;
	}
	

	private static void SerealizeWaves(ref XmlDocument document, ref XmlElement StageElement, 
		Dictionary<int, List<WaveGroup>> StageWaves)
	{
		foreach (KeyValuePair<int, List<WaveGroup>> wave in StageWaves)
		{
			// Waves and groups are found by index and updated in place. Wave or group nodes
			// already in the document for indexes no longer in the stage are removed.
			XmlElement waveElement =  FindOrCreateWaveNode(ref document, ref StageElement, wave.Key);
			
			SerealizeWaveGroups(ref document, ref waveElement, wave.Value);
		}

		foreach (XmlElement node in StageElement.ChildNodes())
		{
			int nodeWaveInd = -1;
			if (node.GetName() == TagWave && int.TryParse(node.GetAttribute(WaveIndAttr), out nodeWaveInd)
			    && !StageWaves.ContainsKey(nodeWaveInd))
			{
				StageElement.RemoveChild(node);
			}
		}
	}
	
	private static void SerealizeWaveGroups(ref XmlDocument document, ref XmlElement waveElement, List<WaveGroup> WaveGroups)
	{
		for (int i = 0; i < WaveGroups.Count; i ++)
		{
			// The group id written is the list position, which is what DeserializeWaveGroup relies
			// on when it inserts by id.
			XmlElement groupElement = FindOrCreateGroupNode(ref document, ref waveElement, i);
			
			WaveGroup.Serealize(ref groupElement, WaveGroups[i]);
		}

		foreach (XmlElement node in waveElement.ChildNodes())
		{
			int nodeGroupId = -1;
			if (int.TryParse(node.GetAttribute(GroupIdAttr), out nodeGroupId) && nodeGroupId >= WaveGroups.Count)
			{
				waveElement.RemoveChild(node);
			}
		}
	}
	
	private static void SerealizeTriggers(ref XmlDocument document, ref XmlElement StageElement, Dictionary<int, List<TriggerInformation>> StageTriggersPerSector)
	{
		// All sectors' triggers go under one shared Triggers element. Sector ids come from
		// TriggerInformation, not from the dictionary key here.
		XmlElement parent = FindOrCreateStageTriggersParent(ref document, ref StageElement);
		
		// This throws if StageTriggersPerSector is null.
		foreach (KeyValuePair<int, List<TriggerInformation>> item in StageTriggersPerSector)
		{
			foreach (TriggerInformation info in item.Value)
			{
				TriggerInformation.Serialize(ref document, ref parent, info);
			}
		}
	}
	
	private static void SerealizeInfo( ref XmlElement StageElement, StageInformation StageInfo)
	{
		StageElement.SetAttribute(	BriefingAttr, 
		                          	StageInfo.briefingInfo);

	
		StageElement.SetAttribute(	StageNameAttr, 
		                          	StageInfo.stageName);
		string tmpStr = string.Empty;
#if UNITY_EDITOR
		if (StageInfo.atlas != null)
		{
			tmpStr = UnityEditor.AssetDatabase.GetAssetPath(StageInfo.atlas);
		}
#endif
		if (tmpStr != string.Empty)
		{
			const string toCheck = "Resources/";
			int index = tmpStr.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase);
			tmpStr = tmpStr.Substring(index+ toCheck.Length);
			tmpStr = System.IO.Path.ChangeExtension(tmpStr, string.Empty);
				
			tmpStr = tmpStr.Substring(0, tmpStr.Length -1);
		}
		
		StageElement.SetAttribute(StageAtlasPrefabPathAtt, tmpStr);
		StageElement.SetAttribute(StageSpriteNameAtt, StageInfo.selectedSpriteName);
		
		// Rank and level are stored as enum integers. Reordering those enums changes the meaning
		// of existing files.
		StageElement.SetAttribute(	StageRankAttr, ((int)StageInfo.Rank).ToString());

		StageElement.SetAttribute(StageLevelNameAtt, ((int)StageInfo.StageLevel).ToString());

		StageElement.SetAttribute(DeathSectorAtt, StageInfo.DeathSector.ToString());

		StageElement.SetAttribute(IsCampaignStageAtt, StageInfo.isCampaignStage.ToString());

		SerealizeAchievements(ref StageElement, StageInfo.stageBonuses);

		SerealizeWeapons(ref StageElement, StageInfo.StageWeapons);

		SerealizeSupports(ref StageElement, StageInfo);

		SerealizeModifiers(ref StageElement, StageInfo.StageModifiers);

		SerealizeHelpers(ref StageElement, StageInfo.StageHelperEvents);
	}
	
	private static void SerealizeAchievements(ref XmlElement StageElement, 
	                                          List<Bonus> achievements)
	{
		StringBuilder sb = new StringBuilder();
		
		foreach (Bonus info in achievements)
		{
			// Bonuses are written as enum integers joined with ';' and ending in ';', e.g. "1;4;".
			sb.Append(((int)info).ToString() + ";");
		}

		StageElement.SetAttribute(StageAchievAttr, sb.ToString());
	}	
	
	private static void SerealizeWeapons(ref XmlElement StageElement, List<PlayersWeapons> weapons)
	{
		// A null list writes nothing and leaves any existing attribute as it was. An empty list
		// writes an empty string, which reads back as null.
		if (weapons != null)
		{
			StringBuilder sb = new StringBuilder();
			
			foreach (PlayersWeapons info in weapons)
			{
				sb.Append(((int)info).ToString() + ";");
			}
			
			StageElement.SetAttribute(StageWeaponsAttr, sb.ToString());
		}
	}
	
	private static void SerealizeSupports(ref XmlElement StageElement, StageInformation stageInfo)
	{
		if (stageInfo.StageSupports != null)
		{
			StringBuilder sb = new StringBuilder();
			
			foreach (KeyValuePair<AircraftSupportWeaponType, int> info in stageInfo.StageSupports)
			{
                if (!AircraftSupportManager.IsConsumableSupport(info.Key))
                {
                    sb.Append(((int)info.Key).ToString() + ";");
                }
                else
                {
                    // Consumable supports carry an ammo count after '^', e.g. type 5 with 10 ammo
                    // is written "5^10;". Non-consumable supports write only the type, e.g. "3;".
                    // A full value looks like "3;5^10;".
                    sb.Append(((int)info.Key).ToString() + "^" + info.Value.ToString() + ";");
                }
			}
			
			StageElement.SetAttribute(StageSupportAttr, sb.ToString());
		}
	}

	private static void SerealizeModifiers(ref XmlElement StageElement, List<KeyValuePair<ModifierEffect, int>> modifiers)
	{
		if (modifiers != null)
		{
			StringBuilder sb = new StringBuilder();
			
			foreach (KeyValuePair<ModifierEffect, int> info in modifiers)
			{
				// Each modifier is written as "type:count;", e.g. "2:5;7:1;". DeserializeModifiers
				// reads the same separators.
				sb.Append(((int)info.Key).ToString() + ":" + info.Value.ToString() + ";");
			}
			
			StageElement.SetAttribute(StageModifsAttr, sb.ToString());
		}
	}
	
	private static void SerealizeHelpers(ref XmlElement StageElement, List<HelperEventContainer> helpers)
	{
		if (helpers != null)
		{
			StringBuilder sb = new StringBuilder();
			
			foreach (HelperEventContainer info in helpers)
			{
				sb.Append(info.Serialize());
			}
			
			StageElement.SetAttribute(StageHelpersAttr, sb.ToString());
		}
	}
	#endregion

	#region helpers
	private static XmlElement FindOrCreateStageNode(ref XmlDocument document, ref XmlElement AllStagesParent, int stageId)
	{
		List<XmlElement> nodes = AllStagesParent.ChildNodes();
		foreach(XmlElement node in nodes)
		{
			int nodeStageId = -1;
			if (int.TryParse(node.GetAttribute(StageIdAttr), out nodeStageId))
			{
				if (nodeStageId == stageId)
				{
					return node;
				}
			}
		}
		
		XmlElement newElement = document.CreateElement(StageInformation.TagStage);
		newElement.SetAttribute(StageIdAttr, stageId.ToString());
		AllStagesParent.AppendChild(newElement);
		return newElement;
	}

	private static XmlElement FindOrCreateStageTriggersParent(ref XmlDocument document, ref XmlElement StageElement)
	{
		List<XmlElement> nodes = StageElement.ChildNodes();
		
		foreach (XmlElement node in nodes)
		{
			if (node.GetName() == TagTriggers)
			{
				return node;
			}
		}
		
		XmlElement newElement = document.CreateElement(TagTriggers);
		StageElement.AppendChild(newElement);
		return newElement;
	}
	
	private static XmlElement FindOrCreateWaveNode(ref XmlDocument document, ref XmlElement StageElement, int waveInd)
	{
		List<XmlElement> nodes = StageElement.ChildNodes();
		foreach(XmlElement node in nodes)
		{
			int nodewaveInd = -1;
			if (int.TryParse(node.GetAttribute(WaveIndAttr), out nodewaveInd))
			{
				if (waveInd == nodewaveInd)
				{
					return node;
				}
			}
		}
		
		XmlElement newElement = document.CreateElement(StageInformation.TagWave);
		newElement.SetAttribute(WaveIndAttr, waveInd.ToString());
		StageElement.AppendChild(newElement);
		return newElement;
	}
	
	private static XmlElement FindOrCreateGroupNode(ref XmlDocument document, ref XmlElement waveElement, int groupId)
	{
		List<XmlElement> nodes = waveElement.ChildNodes();
		foreach (XmlElement node in nodes)
		{
			int nodeGroupId = -1;
			if (int.TryParse(node.GetAttribute(StageInformation.GroupIdAttr), out nodeGroupId))
			{
				if (groupId == nodeGroupId)
				{
					return node;
				}
			}
		}
		
		XmlElement newGroupElement = document.CreateElement(StageInformation.TagGroup);
		newGroupElement.SetAttribute(GroupIdAttr, groupId.ToString());
		waveElement.AppendChild(newGroupElement);
		return newGroupElement;
	}
	#endregion

	#region deserialize helpers
	private static Dictionary<int, List<WaveGroup>> DeserializeStageWaves(XmlElement stageInfoNode)
	{
		Dictionary<int, List<WaveGroup>> StageWaves = new Dictionary<int,List<WaveGroup>>();
		
		List<XmlElement> nodes = stageInfoNode.ChildNodes();
		foreach (XmlElement node in nodes)
		{
			if (node.GetName() == StageInformation.TagWave)
			{
				XmlElement waveElement = node;
				int waveIndex = -1;
				if (!int.TryParse(waveElement.GetAttribute(StageInformation.WaveIndAttr), out waveIndex))
				{
					continue;
				}
				
				// Wave indexes must be unique within a stage. A second Wave element with the same
				// waveInd makes Dictionary.Add throw. Wave elements whose waveInd does not parse
				// are dropped.
				StageWaves.Add(waveIndex, StageInformation.DeserializeWaveGroup(waveElement));
			}
		}
	
		return StageWaves;
	}

	public static Dictionary<int, List<TriggerInformation>> DeserializeStageTriggers(XmlElement stageInfoNode)
	{
		XmlElement parent = (XmlElement)stageInfoNode.SelectSingleNode(string.Format("{0}", TagTriggers));
		// With no Triggers element this returns an empty dictionary.
		if (parent == null) return new Dictionary<int, List<TriggerInformation>>();
		Dictionary<int, List<TriggerInformation>> StageTriggersPerSector = new Dictionary<int, List<TriggerInformation>>(parent.ChildNodes.Count);

		List<XmlElement> nodes = parent.ChildNodes();
		foreach (XmlElement node in nodes)
		{
			int sectorIndex = -1;
			if(int.TryParse(node.GetAttribute(TriggerInformation.SectorIdAttr), out sectorIndex))
			{
				// Each trigger child is keyed by its sector id, so two children with the same
				// sector id make Add throw. Children whose sector id does not parse are skipped.
				StageTriggersPerSector.Add(sectorIndex, StageInformation.DeserializeTriggersSector(node));
			}
		}
		
		return StageTriggersPerSector;
	}
	
	private static List<WaveGroup> DeserializeWaveGroup(XmlElement waveElement)
	{
		List<XmlElement> nodes = waveElement.ChildNodes();
		List<WaveGroup> waveGroups = new List<WaveGroup>(nodes.Count);
		foreach (XmlElement node in nodes)
		{
			int tmpId = -1;
			if (int.TryParse(node.GetAttribute(GroupIdAttr), out tmpId))
			{
				// Group ids must run 0,1,2… in document order. Insert places each group at its id,
				// so a gap or an out-of-order id such as 0,2,1 throws ArgumentOutOfRangeException
				// instead of being skipped.
				waveGroups.Insert(tmpId, WaveGroup.Deserialize(node));
			}
		}
		
		return waveGroups;
	}

	private static List<TriggerInformation> DeserializeTriggersSector(XmlElement sectorNode)
	{
		List<TriggerInformation> result = new List<TriggerInformation>(sectorNode.ChildNodes.Count);
		List<XmlElement> nodes = sectorNode.ChildNodes();
		foreach (XmlElement node in nodes)
		{
			result.Add(TriggerInformation.Deserialize(node));
		}

		return result;
	}

	private static List<Bonus> DeserializeAchievements(XmlElement StageElement)
	{
		string bonuses = StageElement.GetAttribute(StageAchievAttr);
		
		string[] separateBonuses = bonuses.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		List<Bonus> result = new List<Bonus>(separateBonuses.Length);
		
		foreach (string info in separateBonuses)
		{
			int infoId = -1;
			if (int.TryParse(info, out infoId))
			{
				Bonus b = (Bonus)infoId;
				// Duplicate bonus ids are kept once, in first-seen order. Ids that are not
				// integers are skipped.
				if (!result.Contains(b))
				{
					result.Add(b);
				}
			}
		}

		return result;
	}
	
	private static List<PlayersWeapons> DeserializeWeapons(XmlElement StageElement)
	{
		string str = StageElement.GetAttribute(StageWeaponsAttr);
		
		string[] separaterArr = str.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);

		// An absent or empty attribute gives null, not an empty list. Deserialize then replaces
		// null with an empty list only for campaign stages. Any non-empty value yields a list,
		// even if no entry parses.
		List<PlayersWeapons> result = string.IsNullOrEmpty(StageElement.GetAttribute(StageWeaponsAttr))? null : new List<PlayersWeapons>(separaterArr.Length);

		foreach (string info in separaterArr)
		{
			if (result == null)
			{
				result = new List<PlayersWeapons>(separaterArr.Length);
			}

			int infoId = -1;
			if (int.TryParse(info, out infoId))
			{
				PlayersWeapons w = (PlayersWeapons)infoId;
				if (!result.Contains(w))
				{
					result.Add(w);
				}
			}
		}
		
		return result;
	}
	
	private static List<KeyValuePair<AircraftSupportWeaponType, int>> DeserializeSupport(XmlElement StageElement)
	{
		string str = StageElement.GetAttribute(StageSupportAttr);
		
		string[] separaterArr = str.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		List<KeyValuePair<AircraftSupportWeaponType, int>> result = string.IsNullOrEmpty(StageElement.GetAttribute(StageSupportAttr))? null : new List<KeyValuePair<AircraftSupportWeaponType, int>>(separaterArr.Length);

		foreach (string info in separaterArr)
		{
			if (result == null)
			{
				result = new List<KeyValuePair<AircraftSupportWeaponType, int>>(separaterArr.Length);
			}

			string cutted1 = info;
			string[] splittedAmmo = cutted1.Split(new char[] {'^'}, System.StringSplitOptions.RemoveEmptyEntries);

			string ammoStr = null;

			// An entry without '^' has no ammo part and is stored with a value of 1. With '^', a
			// count that does not parse is stored as 0.
			if (splittedAmmo.Length > 1)
			{
				cutted1 = splittedAmmo[0];
				ammoStr = splittedAmmo[1];
			}

			int infoId = -1;
			if (int.TryParse(cutted1, out infoId))
			{
				AircraftSupportWeaponType s = (AircraftSupportWeaponType)infoId;
				if (ammoStr != null)
				{
					int ammoVal = 0;
					int.TryParse(ammoStr, out ammoVal);

					// Only the first entry for a support type is kept. Later duplicates are
					// ignored, with a warning only when they carry ammo.
					if (!result.ContainsKey(s))
					{
						result.Add(new KeyValuePair<AircraftSupportWeaponType, int>(s, ammoVal));
					}
					else
					{
						Debug.LogWarning("Waning: already have support \"" + s + "\" in collection! Ignoring");
					}
				}
				else
				{
					if (!result.ContainsKey(s))
					{
						result.Add(new KeyValuePair<AircraftSupportWeaponType, int>(s, 1));
					}
				}
			}
		}
		
		return result;
	}

	private static List<HelperEventContainer>  DeserializeHelpers(XmlElement StageElement)
	{
		string str = StageElement.GetAttribute(StageHelpersAttr);
		
		string[] separaterArr = str.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
		
		List<HelperEventContainer> result = string.IsNullOrEmpty(StageElement.GetAttribute(StageHelpersAttr))? 
			null : new List<HelperEventContainer>(separaterArr.Length);
		
		foreach (string info in separaterArr)
		{
			if (result == null)
			{
				result = new List<HelperEventContainer>(separaterArr.Length);
			}
			
			HelperEventContainer hec = HelperEventContainer.Deserialize(info);
			
			if (hec != null)
			{
				// Helper events are unique by EventName. The first one read wins and later ones
				// are ignored with a warning. Entries whose Deserialize returns null are dropped.
				if (!result.ContainsKey(hec.EventName))
				{
					result.Add(hec);
				}
				else
				{
					Debug.LogWarning("Warning: already have helper event \"" + 
                        hec.EventName + "\" in modifiers collection - ignoring");
				}
			}
		}
		
		return result;
	}

	private static List<KeyValuePair<ModifierEffect, int>>  DeserializeModifiers(XmlElement StageElement)
	{
		string str = StageElement.GetAttribute(StageModifsAttr);
		
		string[] separaterArr = str.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		List<KeyValuePair<ModifierEffect, int>> result = string.IsNullOrEmpty(StageElement.GetAttribute(StageModifsAttr))? null : new List<KeyValuePair<ModifierEffect, int>>(separaterArr.Length);
		
		foreach (string info in separaterArr)
		{
			if (result == null)
			{
				result = new List<KeyValuePair<ModifierEffect, int>>(separaterArr.Length);
			}
			
			ModifierEffect modifEff = ModifierEffect.none;
			int typeI = -1;
			int quantI = -1;

			// splitting: parse eff type and count
			string[] splitted = info.Split(new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);

			// Entries without both a type and a count, such as "2:" or "2", are skipped because
			// empty parts are removed by the split.
			if (splitted.Length < 2)
			{
				Debug.LogWarning("Warning: cannot parse modifiers cause split of: \"" + 
					info + "\" return less than 2 entries");
				continue;
			}
			
			// parse effect:
			if (int.TryParse(splitted[0], out typeI))
			{
				modifEff = (ModifierEffect)typeI;
			}
			else
			{
				Debug.LogWarning("Warning: cannot parse modifier type: \"" + splitted[0] + "\"");
				continue;
			}
			
			// parse count:
			
			if (!int.TryParse(splitted[1], out quantI))
			{
				Debug.LogWarning("Warning: cannot parse modifier count: \"" + splitted[1] + "\"");
			}
			else
			{
				// Entries of type none are rejected with a warning and never added. A count that
				// fails to parse also drops the entry.
				if (modifEff != ModifierEffect.none)
				{
					if (!result.ContainsKey(modifEff))
					{
						result.Add(new KeyValuePair<ModifierEffect, int>(modifEff, quantI));
					}
					else
					{
						Debug.LogWarning("Warning: already have modifier \"" + modifEff +
							"\" in modifiers collection - ignoring");
					}
				}
				else
				{
					Debug.LogWarning("Warning: DO NOT SET MODIFIER Type \"none\" it will not take any affect");
				}
			}
		}
		
		return result;
	}
	#endregion
}
