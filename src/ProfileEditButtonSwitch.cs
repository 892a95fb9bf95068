using System.Collections.Generic;
using ServerConnection;
using UnityEngine;

/// <summary>
/// Asks the server for the account's profiles and shows them to pick one.
/// </summary>
[AddComponentMenu("Gui/Button/Profile edit switch")]
public class ProfileEditButtonSwitch : UnityBehaviour
{
	/// <summary>
	/// The account's profiles as the server listed them last.
	/// </summary>
	public static List<ProfileLite> profiles = new List<ProfileLite>();

	private void OnClick()
	{
		ServerCommunication.ReceiveAllProfiles -= ReceiveAllProfiles;
		ServerCommunication.ReceiveAllProfiles += ReceiveAllProfiles;
		WaitingControl.Show();
		ServerCommunication.RequestAllProfiles();
	}

	private void ReceiveAllProfiles(int errCode, List<ProfileLite> list)
	{
		ServerCommunication.ReceiveAllProfiles -= ReceiveAllProfiles;
		WaitingControl.Hide();
		if (errCode == (int)ResponseCodes.OK)
		{
			profiles = list;
			GuiManager.ShowGUIScreen(GUIScreen.AllProfilesScreeen);
		}
	}

	private void OnDestroy()
	{
		ServerCommunication.ReceiveAllProfiles -= ReceiveAllProfiles;
	}
}
