/*
 * On click, turns off ShowAlbasHelp on the current profile, if there is one, and then hides
 * BBHelper.
 */
using UnityEngine;

public class BBHelperButtonSwitchOff : UnityBehaviour {

	void OnClick()
	{
		if (Profile.Current != null)
		{
			Profile.Current.ShowAlbasHelp = false;
		}

		BBHelper.Hide();
	}
}
