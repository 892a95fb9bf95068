/*
 * Opens the screen listing all profiles whenever this button's OnClick handler fires.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Profile switch")]
public class ButtonProfileSwitch : UnityBehaviour
{
	private void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.AllProfilesScreeen);
	}
}
