using UnityEngine;

/// <summary>
/// Button Show Infinity Stage
/// </summary>
[AddComponentMenu("Gui/Button/Show infinity stage")]
public class ButtonShowInfinityStage : UnityBehaviour {
	private void OnClick() {
        // Opens the infinity stage screen.
        GuiManager.ShowGUIScreen(GUIScreen.ShowInfinityScreen, true);
	}
}
