/*
 * Builds a level's stage lists from its XML element. Each stage under Campaign or Survival is
 * parsed by StageInformation and filed by its own isCampaignStage flag. Both lists are then sorted
 * by stageIndex, and the level's triggers are read.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Stages of one level of the missions file
/// </summary>
public class LevelMissionInformation
{
	public static string TagLevel = "Level";
	public static string TagCampaign = "Campaign";
	public static string TagSurvival = "Survival";
	public static string LevelNameAttr = "levelname";

	public Level LevelName;
	public List<StageInformation> CampaignStages = new List<StageInformation>();
	public List<StageInformation> SurvivalStages = new List<StageInformation>();

	/// <summary>
	/// Triggers of the stages that have none of their own
	/// </summary>
	public Dictionary<int, List<TriggerInformation>> GlobalLevelTriggers;

	public static LevelMissionInformation Deserialize(XmlElement levelNode)
	{
		LevelMissionInformation res = new LevelMissionInformation();
		int tmpInt;
		// A missing or non-numeric levelname leaves LevelName at the enum's zero value.
		if (int.TryParse(levelNode.GetAttribute(LevelNameAttr), out tmpInt))
		{
			res.LevelName = (Level)tmpInt;
		}

		foreach (XmlElement node in levelNode.ChildNodes())
		{
			if (node.GetName() == TagCampaign || node.GetName() == TagSurvival)
			{
				foreach (XmlElement stageNode in node.ChildNodes())
				{
					// The parent tag supplies the flag, but the list is chosen by the flag on the
					// result.
					StageInformation si = StageInformation.Deserialize(stageNode, node.GetName() == TagCampaign);
					if (si.isCampaignStage)
					{
						res.CampaignStages.Add(si);
					}
					else
					{
						res.SurvivalStages.Add(si);
					}
				}
			}
		}
		// File order does not matter: indices 3, 1, 2 end up as 1, 2, 3.
		res.CampaignStages.Sort((a, b) => a.stageIndex.CompareTo(b.stageIndex));
		res.SurvivalStages.Sort((a, b) => a.stageIndex.CompareTo(b.stageIndex));

		// A null result becomes an empty dictionary, so this field is never null after
		// Deserialize.
		res.GlobalLevelTriggers = StageInformation.DeserializeStageTriggers(levelNode) ?? new Dictionary<int, List<TriggerInformation>>();
		return res;
	}
}
