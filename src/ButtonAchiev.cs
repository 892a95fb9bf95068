/*
 * Opens the achievements screen when clicked.
 */
using UnityEngine;

public class ButtonAchiev : UnityBehaviour {

	void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.AchievementsScreen, true);
	}
}
