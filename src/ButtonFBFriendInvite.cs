using UnityEngine;

/// <summary>
/// Asks FacebookManager to invite friends when clicked.
/// </summary>
public class ButtonFBFriendInvite : UnityBehaviour 
{
	void OnClick()
	{	
		FacebookManager.InviteFriends();
	}
}
