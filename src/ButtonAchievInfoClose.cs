/*
 * Hides the achievement info panel when clicked.
 */
using UnityEngine;

public class ButtonAchievInfoClose : UnityBehaviour {

	void OnClick () {
		GuiManager.HideAchievementInfo();
	}
}
