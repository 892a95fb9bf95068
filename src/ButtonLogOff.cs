/*
 * Logs out of both Facebook and the server, sets the login label back to the guest key and hides
 * the log-off panel.
 */
using UnityEngine;
using ServerConnection;

public class ButtonLogOff : UnityBehaviour {
	
	public UILocalize loginLabel;
	public Transform logoffTransform;
	void OnClick()
	{
		FacebookManager.Logoff();
		ServerCommunication.LogOff();
		loginLabel.key = "guest_account";
		UnityBehaviour.Active(logoffTransform, false,true);
	}
}
