/*
 * Keeps one level's progress as two lists and turns it into and back from a small XML element.
 * Opened stages are keyed by stage index plus campaign flag, and bonus stages by stage index
 * alone. OpenStage and AddBonus both reuse an entry they find, and Deserialize relies on that to
 * merge repeated nodes. Serealize writes the level as an int attribute, then one os node per
 * opened stage and one bs node per bonus stage. Deserialize reads the same constant names back, so
 * the two must stay matched.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ExtensionMethods;

/// <summary>
/// Progress of one level: the opened stages and the bonuses earned on them.
/// </summary>
public class GameProgressStatistics
{
	public class OpenedStageInfo
	{
		public bool isCampaign;
		public int stageIndex;
		/// <summary>
		/// Highest wave reached on this stage.
		/// </summary>
		public int wave;
	}

	public class BonusStageInfo
	{
		public int stageIndex;
		public List<Bonus> bonuses = new List<Bonus>();
	}

	public const string ProgressNodeName = "progress";
	const string LevelAtt = "lvl";
	const string OpenedStageNodeName = "os";
	const string BonusStageNodeName = "bs";
	const string CampaignAtt = "c";
	const string StageIndexAtt = "i";
	const string WaveAtt = "w";
	const string BonusesAtt = "b";
	/// <summary>
	/// Written after every bonus, the last one included.
	/// </summary>
	const char BonusesSeparator = ';';

	public GameProgressStatistics(Level level)
	{
		Level = level;
		OpenedStages = new List<OpenedStageInfo>();
		BonusStages = new List<BonusStageInfo>();
	}

	public Level Level { get; private set; }
	public List<OpenedStageInfo> OpenedStages { get; private set; }
	public List<BonusStageInfo> BonusStages { get; private set; }

	public OpenedStageInfo OpenStage(int stageIndex, bool isCampaign)
	{
		// An entry found here is returned as it is, with its wave kept, so opening a stage twice
		// leaves one entry.
		OpenedStageInfo info = OpenedStages.Find(stageIndex, isCampaign);
		if (info == null)
		{
			info = new OpenedStageInfo { stageIndex = stageIndex, isCampaign = isCampaign };
			OpenedStages.Add(info);
		}
		return info;
	}

	public bool HasBonus(int stageIndex, Bonus bonus)
	{
		BonusStageInfo info = BonusStages.Find(stageIndex);
		return info != null && info.bonuses.Contains(bonus);
	}

	public void AddBonus(int stageIndex, Bonus bonus)
	{
		BonusStageInfo info = BonusStages.Find(stageIndex);
		if (info == null)
		{
			info = new BonusStageInfo { stageIndex = stageIndex };
			BonusStages.Add(info);
		}
		// Duplicate bonuses are ignored, so "1;1;" read back gives a single bonus.
		if (!info.bonuses.Contains(bonus))
			info.bonuses.Add(bonus);
	}

	#region Serialization

	public string Serealize()
	{
		StringBuilder builder = new StringBuilder();
		// Example: level 3, campaign stage 2 at wave 5, and stage 4 with bonuses 1 and 3 give
		// <progress lvl="3"><os c="True" i="2" w="5"/><bs i="4" b="1;3;"/></progress>.
		builder.AppendFormat("<{0} {1}=\"{2}\">", ProgressNodeName, LevelAtt, (int)Level);

		foreach (OpenedStageInfo os in OpenedStages)
			builder.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\"/>", OpenedStageNodeName, CampaignAtt, os.isCampaign, StageIndexAtt, os.stageIndex, WaveAtt, os.wave);

		foreach (BonusStageInfo bs in BonusStages)
		{
			StringBuilder bonuses = new StringBuilder();
			foreach (Bonus b in bs.bonuses)
				bonuses.Append((int)b).Append(BonusesSeparator);
			builder.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\"/>", BonusStageNodeName, StageIndexAtt, bs.stageIndex, BonusesAtt, bonuses);
		}

		builder.AppendFormat("</{0}>", ProgressNodeName);
		return builder.ToString();
	}

	public static GameProgressStatistics Deserialize(XmlElement progressNode)
	{
		// A missing or non-numeric lvl attribute makes int.Parse throw.
		GameProgressStatistics progress = new GameProgressStatistics((Level)int.Parse(progressNode.GetAttribute(LevelAtt)));

		foreach (XmlElement el in progressNode.ChildNodes())
		{
			// Every child must carry a numeric i attribute, because it is parsed before the node
			// name is checked.
			int stageIndex = int.Parse(el.GetAttribute(StageIndexAtt));
			if (el.GetName() == OpenedStageNodeName)
			{
				OpenedStageInfo os = progress.OpenStage(stageIndex, bool.Parse(el.GetAttribute(CampaignAtt)));
				// A missing or bad w leaves wave at 0, since TryParse writes 0 on failure.
				int.TryParse(el.GetAttribute(WaveAtt), out os.wave);
			}
			else if (el.GetName() == BonusStageNodeName)
			{
				// RemoveEmptyEntries drops the empty piece after the trailing separator, so "1;3;"
				// gives "1" and "3".
				foreach (string b in el.GetAttribute(BonusesAtt).Split(new char[] { BonusesSeparator }, StringSplitOptions.RemoveEmptyEntries))
					progress.AddBonus(stageIndex, (Bonus)int.Parse(b));
			}
		}
		return progress;
	}

	#endregion
}
