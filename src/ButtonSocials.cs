/*
 * Opens the Socials screen when clicked.
 */
using UnityEngine;

public class ButtonSocials : UnityBehaviour {
    void OnClick() {
		GuiManager.ShowGUIScreen(GUIScreen.Socials, true);
    }
}
