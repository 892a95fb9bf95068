/*
 * Opens the friends' scores screen when a Facebook user is logged in. Otherwise it prompts the
 * user to log in if the profile is already linked to Facebook, or to link it if not.
 */
using System;
using UnityEngine;
using ServerConnection;

public class ButtonFriendsScores : UnityBehaviour
{
	private void OnClick(){
		if (FacebookManager.IsUserLoggedIn){
			GuiManager.ShowGUIScreen(GUIScreen.FriendsScores, true);
		} else {
			// Each null check guards the next access, so a missing profile or socialization data
			// leads to the link prompt.
			if(Profile.Current != null && Profile.Current.Socialization!=null && Profile.Current.Socialization.FacebookLinked){
				GuiManager.ShowAlert("error", "need_login_to_facebook", new []{"ok"}, new Action[] { LoginFB});
			}else{
				GuiManager.ShowAlert("error", "need_link_to_facebook", new []{"ok", "cancel"}, new Action[] { LinkFB, null });
			}
		}
	}
	
	private void LinkFB(){
		// Removing before adding keeps at most one subscription if the link prompt is accepted
		// more than once.
		ServerCommunication.LinkFacebookResponse-=ServerCommunicationOnLinkFacebookResponse;
		ServerCommunication.LinkFacebookResponse+=ServerCommunicationOnLinkFacebookResponse;
	    FacebookManager.Link ();
	}
	
	private void ServerCommunicationOnLinkFacebookResponse(int error){
		ServerCommunication.LinkFacebookResponse-=ServerCommunicationOnLinkFacebookResponse;
		// Only code 0 returns to the main menu; any other result leaves the screen as it is.
		if(error==0){
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen,true);
		}
	}
	
	private void LoginFB(){
		FacebookManager.Login(OnFBLoginComplete);
	}

	void OnFBLoginComplete (bool isUserLogin)
	{
		// The isUserLogin flag is not checked; the decision compares ids. A profile linked to a
		// different Facebook id gets the AccountAlreadyLinkedExternal message and is logged off.
		// An unlinked profile or a matching id goes to the main menu.
		if(!string.IsNullOrEmpty(Profile.Current.Socialization.FacebookId)&&Profile.Current.Socialization.FacebookId!= FacebookManager.UserId){ 
				// The alert key is built from the numeric response code, giving a key of the form
				// "error_code_" followed by that number.
				GuiManager.ShowAlert("error", "error_code_" + (int)ResponseCodes.AccountAlreadyLinkedExternal, new []{"ok"}, new Action[]{null});
				FacebookManager.Logoff();
		}else {
			GuiManager.ClearNavigationHistory();	
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen ,true);
		}
	}
	
}
