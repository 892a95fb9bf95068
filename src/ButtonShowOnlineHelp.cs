/*
 * Opens either an external Facebook page or the Credits screen, chosen by the toFaceBook inspector
 * flag.
 */
using UnityEngine;

/// <summary>
/// Button Show OnlineHelp
/// </summary>
[AddComponentMenu("Gui/Button/ButtonShowOnlineHelp")]
public class ButtonShowOnlineHelp : UnityBehaviour {
	public bool toFaceBook = false; 
	private void OnClick() {
		if (toFaceBook) {			
			Application.OpenURL("http://www.facebook.com/pages/Sample-Game/100000000000000");
		} else {
			GuiManager.ShowGUIScreen(GUIScreen.Credits, true);
		}
	}
}
