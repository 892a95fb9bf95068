using UnityEngine;

/// <summary>
/// Button Show Survival Stage
/// </summary>
[AddComponentMenu("Gui/Button/Show survival stages")]
public class ButtonShowSurvivalStages : UnityBehaviour {
	private void OnClick() {
		// Opens the survival list.
		GuiManager.ShowGUIScreen(GUIScreen.ShowAllSurvivalsScreen, true);
	}
}
