using UnityEngine;

/// <summary>
/// Button Show Network Lobby
/// </summary>
[AddComponentMenu("Gui/Button/Show network stage")]
public class ButtonShowNetworkLobby : UnityBehaviour  {
	private void OnClick() {
		// Opens the network lobby.
		GuiManager.ShowGUIScreen(GUIScreen.ShowNetworkLobby, true);
	}
}
