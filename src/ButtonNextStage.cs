/*
 * Opens the detailed info screen for the next mission stage.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/ButtonNextStage")]
public class ButtonNextStage : MonoBehaviour {
	
	void OnClick()
	{
		// The selection is set before the screen is shown, so the screen opens with the next
		// stage.
		StageSmallContainer.SelectedDetailedInfo = MissionManager.NextStageInfo;
		GuiManager.ShowGUIScreen(GUIScreen.StageDetailedInfo, true);
	}
}
