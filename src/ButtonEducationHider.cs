/*
 * Each frame, shows the button only on the main menu while the current profile's tutorial is
 * incomplete. Hiding disables the collider and child widgets but leaves the object active, so
 * Update keeps running and can show it again.
 */
using UnityEngine;

public class ButtonEducationHider : UnityBehaviour 
{
	void Start() {}

	void Update()
	{
		if (Profile.Current == null)
		{
			return;
		}

		if(GuiManager.CurrentScreen == GUIScreen.MainMenuScreen && !Profile.Current.ProfileTutorialComplete) //Show button
		{
			collider.enabled = true;
			gameObject.SetActive(true);
			SetWidgetsEnabled(true);
		}
		else //Hide button
		{
			collider.enabled = false;
			SetWidgetsEnabled(false);
		}
	}

	private void SetWidgetsEnabled(bool value)
	{
		// Passing true includes inactive children, so hidden widgets are switched back on as well.
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
		{
			w.enabled = value;
		}
	}
}
