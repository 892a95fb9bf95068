using UnityEngine;

/// <summary>
/// Button Show Network stages
/// </summary>
[AddComponentMenu("Gui/Button/Show network stage")]
public class ButtonShowNetworkStages : UnityBehaviour  {
	private void OnClick() {
		// Opens the network stages screen.
		GuiManager.ShowGUIScreen(GUIScreen.ShowNetworkStages, true);
	}
}
