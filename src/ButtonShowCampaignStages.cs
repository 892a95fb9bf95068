using UnityEngine;

/// <summary>
/// Button Show Campaign Stages
/// </summary>
[AddComponentMenu("Gui/Button/Show campaign stages")]
public class ButtonShowCampaignStages : UnityBehaviour {
	/// <summary>
	/// Opens the campaign list.
	/// </summary>
	private void OnClick() {
		GuiManager.ShowGUIScreen(GUIScreen.ShowAllCampaignsScreen, true);
	}
}
