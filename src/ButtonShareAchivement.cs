/*
 * Shares an achievement on Facebook, first leading the player through login or account linking
 * when needed. After a successful link or login, navigation is rebuilt as the main menu with the
 * new-achievement screen on top.
 */
using System;
using UnityEngine;
using ServerConnection;

public class ButtonShareAchivement : UnityBehaviour {
    /// <summary>
    /// Set through SetAchivement before a click; this is the achievement that gets shared.
    /// </summary>
    private Achievement achivement;

    public void SetAchivement(Achievement ach) {
        achivement = ach;
    }
    void OnClick() {
		if (FacebookManager.IsUserLoggedIn) {
			FacebookManager.ShareAchivement(achivement);
			return;
		} else if(Profile.Current != null && Profile.Current.Socialization != null && Profile.Current.Socialization.FacebookLinked) {
			GuiManager.ShowAlert("error", "need_login_to_facebook", new string[] { "ok" }, new System.Action[] { LoginFB });	
		} else {
			GuiManager.ShowAlert("error", "need_link_to_facebook", new string[] { "ok", "cancel" }, new System.Action[]{ LinkFB, null });
		}
    }
	
	private void LinkFB() {
		// Remove-then-add keeps one response handler, and the handler unsubscribes itself on
		// reply.
		ServerCommunication.LinkFacebookResponse -= ServerCommunicationOnLinkFacebookResponse;
		ServerCommunication.LinkFacebookResponse += ServerCommunicationOnLinkFacebookResponse;
		FacebookManager.Link();	
	}
	
	void ServerCommunicationOnLinkFacebookResponse(int error) {
		ServerCommunication.LinkFacebookResponse -= ServerCommunicationOnLinkFacebookResponse;		
		if(error == 0) {
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);		
			GuiManager.ShowGUIScreen(GUIScreen.NewAchivementScreen, true);
		}
	}
	
	private void LoginFB() {
        FacebookManager.Login(OnFBLoginComplete, true);
    }
	
	private void OnFBLoginComplete(bool isUserLogin) {
		// Login is rejected, and the user logged off, when the profile already stores a Facebook
		// id that differs from the one just logged in.
		if (!string.IsNullOrEmpty(Profile.Current.Socialization.FacebookId) && Profile.Current.Socialization.FacebookId != FacebookManager.UserId) {
			GuiManager.ShowAlert("error", "error_code_33", new string[] { "ok" }, new System.Action[1]);
			FacebookManager.Logoff();
			return;
		}
		
		GuiManager.ClearNavigationHistory();
		GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);		
		GuiManager.ShowGUIScreen(GUIScreen.NewAchivementScreen, true);
	}
}
