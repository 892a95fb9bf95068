/*
 * Opens the settings screen.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button options")]

public class ButtonOptions : UnityBehaviour
{
	void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.SettingsScreeen, true);
	}

}
