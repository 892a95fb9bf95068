/*
 * Logs in to Facebook if needed, then moves the game onto the profile that matches the Facebook
 * user id. If the current profile is already linked to that id, it only logs in to the server.
 * Otherwise ProfileManager switches profiles, and on success it logs in and opens the main menu.
 */
using UnityEngine;
using ServerConnection;

public class ButtonFacebookSwitchUser : UnityBehaviour {
	[SerializeField]
	UISlicedSprite sprite;
	
	public UILocalize loginLabel; 
	
	void Awake(){
		// FBInited only detaches the init handler, so this handles both cases: init already
		// finished or still pending.
		if (FacebookManager.IsInitialized) {
			FBInited();
		} else {
			FacebookManager.InitComplete+=FacebookManagerOnInitComplete;
		}
	}
	
	void FacebookManagerOnInitComplete ()
	{
		FBInited();
	}
	
	void FBInited(){
		FacebookManager.InitComplete-=FacebookManagerOnInitComplete;
	}
	
	void OnClick()
	{
		if(!FacebookManager.IsUserLoggedIn){
			FacebookManager.Login(FacebookManagerOnLoginComplete);
		} else {
			SwitchUser();
		}
	}
	
	void SwitchUser(){
		
		string facebookId = FacebookManager.UserId;
		// The id is captured before the asynchronous switch, so the callback logs in with the same
		// id that was checked here.
		if (Profile.Current != null && Profile.Current.Socialization.FacebookId == facebookId) {
			ServerCommunication.LogIn(facebookId);
		} else {
			ProfileManager.SwitchUser( delegate(int error){
				if(error == (int)ResponseCodes.OK){
					ServerCommunication.LogIn(facebookId);
					GuiManager.ClearNavigationHistory();
					GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen,true);
				} 
				// The waiting indicator hides whatever error code comes back.
				WaitingControl.Hide();
			}, facebookId);
		}
		// The label key is set as soon as the request starts, before the outcome is known.
		loginLabel.key = "fb_loged_label";
	}

	void FacebookManagerOnLoginComplete (bool loggedIn)
	{
		if(loggedIn)
		{
			SwitchUser();
		}
	}
	
	void ServerCommunication_OnLoginResponse (int obj) {
		// Any nonzero code clears the password input.
		if (obj != 0) {
			LoginInputsFlush.ClearPassInput();
		}
		
		WaitingControl.Hide ();
	}
}
