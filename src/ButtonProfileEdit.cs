/*
 * Opens the profile edit screen.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Profile Edit")]

public class ButtonProfileEdit : UnityBehaviour {
	
	void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.ProfileEditScreen, true);
	}
}
