/*
 * Sends a create-or-update user request for the current profile when the button is clicked, then
 * shows the parsed server reply in an alert.
 */
using UnityEngine;

using Plugins.GameCenter;
using UnityUtils;

public class ButtonGCFriends : UnityBehaviour
{
	static ServerConnection.Web.EndWwwRequestHandler gc;

	void OnClick ()
	{
		GameCenterRequests.UpdateOrCreateUser( (int)UserGender.Male, FacebookManager.UserId, Profile.Current.ProfileName, string.Empty, 
									(sender, result) =>
									{
										// The reply text is parsed into a User model, and HasError
										// picks the alert; both alerts pair one "Ok" button with a
										// one-slot action array left null.
										GameCenterUtils.Models.User loadedUser = GameCenterUtils.Models.User.Parse(result);
										if (!loadedUser.HasError)
										{
											GuiManager.ShowAlert("UserCreated", "UserCreated", new string[]{"Ok"}, new System.Action[1]);
											
										}
										else
										{
											GuiManager.ShowAlert("Error", loadedUser.Error, new string[]{"Ok"}, new System.Action[1]);
										}
									});
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
