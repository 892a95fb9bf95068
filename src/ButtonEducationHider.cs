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
		}
		else //Hide button
		{
			collider.enabled = false;
			gameObject.SetActive(false);
		}
	}
}
