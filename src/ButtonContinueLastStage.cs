/*
 * Opens the screen for continuing the last saved stage.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Show Last Saved Stage")]
public class ButtonContinueLastStage : MonoBehaviour {

	void OnClick () 
	{
		GuiManager.ShowGUIScreen(GUIScreen.ContinueStageScreen, true);
	}
}
