using UnityEngine;

/// <summary>
/// Map card of the campaign, survival and endless lists; a click opens the map's stages.
/// </summary>
[AddComponentMenu("Gui/Container/Big stages container")]
public class BigStagesContainer : ContainerElementBase
{
	public enum StagesContainerContentType
	{
		Campaign,
		Survival,
		Infinity
	}

	/// <summary>
	/// The map of the last clicked card; ContentPanel fills the stage list from it.
	/// </summary>
	public static LevelMissionInformation clickedLmi;

	public UISprite MapImage;
	public BigStagesInfoButton Button;

	private LevelMissionInformation info;
	private StagesContainerContentType contentType;

	public override void Init()
	{
	}

	/// <summary>
	/// A map is open when its first stage of this kind is open.
	/// </summary>
	public void SetInfo(LevelMissionInformation lmi, StagesContainerContentType cType)
	{
		info = lmi;
		contentType = cType;
		if (MapImage != null)
			MapImage.spriteName = lmi.LevelName.ToString();
		Button.Init(this, Profile.Current.UnlockAll || Profile.Current.IsStageOpened(lmi.LevelName, 0, cType == StagesContainerContentType.Campaign));
	}

	public void Click()
	{
		clickedLmi = info;
		switch (contentType)
		{
		case StagesContainerContentType.Campaign:
			GuiManager.ShowGUIScreen(GUIScreen.CampaignStagesScreen, true);
			break;
		case StagesContainerContentType.Survival:
			GuiManager.ShowGUIScreen(GUIScreen.SurvivalStagesScreen, true);
			break;
		case StagesContainerContentType.Infinity:
			// The endless map has one generated stage, so the briefing opens at once.
			StageSmallContainer.SelectedDetailedInfo = WaveAutoGenerator.GetTimeKillerStageInformation(info.LevelName);
			GuiManager.ShowGUIScreen(GUIScreen.StageDetailedInfo, true);
			break;
		}
	}
}
