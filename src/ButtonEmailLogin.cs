using UnityEngine;

/// <summary>
/// Opens the email login screen when clicked.
/// </summary>
public class ButtonEmailLogin : UnityBehaviour 
{
	void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.EmailLoginScreen, true);
	}
}
