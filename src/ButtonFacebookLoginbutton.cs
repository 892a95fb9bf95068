/*
 * Drives a Facebook login into a server profile: OnClick logs in to Facebook, or logs off and
 * retries after two seconds. On login it fetches the registration profile name, then ServerLogin
 * asks ProfileManager to switch to the profile tied to the Facebook user id. ProfileRestored
 * either enters the main menu or offers to create a user. CreateUser registers on the server, and
 * ServerCommunication_OnLoginResponse builds the local profile and stores the auto email and
 * password. The userName field carries the profile name across these callbacks, and OnDestroy
 * detaches every handler.
 */
using UnityEngine;
using System;
using ServerConnection;

public class ButtonFacebookLoginbutton : UnityBehaviour {

	
	/// <summary>
	/// Profile name taken from the Facebook registration info; ServerLogin and
	/// ContinueCreateOffline read it later.
	/// </summary>
	string userName;
	
	public void OnClick(){	
		ServerCommunication.IngnoreError((int)ResponseCodes.SocializationDisabled, false);
		if (!FacebookManager.IsUserLoggedIn) {
			FacebookManager.Login (FacebookManagerOnLoginComplete);
		} else {
			FacebookManager.Logoff();
			// When already logged in, the session is dropped first and Login runs two seconds
			// later; the waiting indicator covers that gap and Login hides it.
			Invoke ("Login", 2f);
			WaitingControl.Show();
			
		}
		
	}
	
	private void Login()
	{
		WaitingControl.Hide();
		// If the logoff has not taken effect after the delay, this only logs off again and does
		// not start a login.
		if (!FacebookManager.IsUserLoggedIn) {
			FacebookManager.Login (FacebookManagerOnLoginComplete);
		} else {
			FacebookManager.Logoff();
		}
	}
	
	private void FacebookManagerOnLoginComplete (bool loggedIn)
	{
		if (loggedIn) {
			// Detaches only on a successful login; a false result leaves the handler attached and
			// nothing else happens.
			FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;
			FacebookManager.GetNewUserRegistrationInfo (delegate(RegistrationInfo RegInfo, string error) {
				if (string.IsNullOrEmpty (error) && RegexUtils.IsValidProfileName(RegInfo.ProfileName)) {
					userName = RegInfo.ProfileName;
					ServerLogin ();
					
				}else {
					// Failed lookups or invalid names are reported only in debug builds; in other
					// builds the flow just stops here.
					if(Version.IsDebug) {
						GuiManager.ShowAlert("error ", "Incorrect user name " + RegInfo.ProfileName, new string[]{"ok"});
						Debug.LogError ("Error: can't get new user registration info: " + error);
					}
				}
			});
		}
	}
	
	private void ServerLogin(){
	 	if (FacebookManager.IsUserLoggedIn) {
			// The name is checked again because this step needs a non-empty name that passes the
			// profile-name rule.
			if(userName.Length<1||!RegexUtils.IsValidProfileName(userName)){
				 GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[]{"ok"});
				return;
			}
			// These two flags are set before the restore request and cleared again in
			// ProfileRestored, so they bracket exactly one restore.
			ServerCommunication.IngnoreError((int)ResponseCodes.Register,true);
			ServerCommunication.IngnoreError((int)ResponseCodes.RegisterExternalUSERExist,true);
			ProfileManager.SwitchUser(ProfileRestored,string.Empty,string.Empty,FacebookManager.UserId,true);
		}
	}
	
	void ProfileRestored(int errCode){
		ServerCommunication.RestoreProfileResponse -= ProfileRestored;
		ServerCommunication.IngnoreError((int)ResponseCodes.Register,false);
		ServerCommunication.IngnoreError((int)ResponseCodes.RegisterExternalUSERExist,false);
		
		WaitingControl.Hide();
		// Only OK, Register and RegisterExternalUSERExist are handled; any other code just hides
		// the waiting indicator. Both register codes offer the same Yes/No prompt, where Yes calls
		// CreateUser and No does nothing.
		if(errCode==(int)ResponseCodes.OK){
			ServerCommunication.LogIn(FacebookManager.UserId);
			
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen,true);
		} else if(errCode==(int)ResponseCodes.Register){
			GuiManager.ShowAlert("?", "create_new_user", new string[]{"Yes", "No"}, new Action[]{CreateUser,null});
		} else if(errCode==(int)ResponseCodes.RegisterExternalUSERExist){
			GuiManager.ShowAlert("?", "create_new_user", new string[]{"Yes", "No"}, new Action[]{CreateUser,null});
		}
		
		
	}
	
	void CreateUser(){
		// Removing before adding keeps at most one subscription, even when CreateUser is called
		// again from a repeated prompt.
		ServerCommunication.LoginResponse-=ServerCommunication_OnLoginResponse;
		ServerCommunication.LoginResponse+=ServerCommunication_OnLoginResponse;
		ServerCommunication.RestoreProfileResponse-=ProfileRestored;
		
		// With no connection, the user only gets an alert and no registration is attempted.
		if(!ServerCommunication.ConnetionOk){
			string descr = Localization.Get("no_internet") + Environment.NewLine + Environment.NewLine + Localization.Get("continue_without_online");
			GuiManager.ShowAlert("?", descr, new String[]{"Ok"},new Action[]{null});
	
	        return;
		}		
			
		ProfileManager.Logoff();
		// The result arrives in ServerCommunication_OnLoginResponse, which hides the waiting
		// indicator shown next.
		ServerCommunication.Register(FacebookManager.UserId);
		
		WaitingControl.Show();
	}
			
	
	void ContinueCreateOffline(){
		
		// Navigation and the flag reset happen only when the local profile is actually created.
		if(ProfileManager.CreateNewProfile(userName, true)){
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen,true);
			ServerCommunication.IngnoreError((int)ResponseCodes.Register,false);
		}
	}
	
	private void ContinueOnline() {
		
		// Stores the Facebook-derived email and password on the current profile; if no profile
		// exists, nothing is stored.
		if (Profile.Current != null) {
			Profile.Current.RegisterEmail(FacebookManager.GetAutoEmail(FacebookManager.UserId)); 
			Profile.Current.RegisterPassword(FacebookManager.GetAutoPassword(FacebookManager.UserId));
		}
	}
	
	void OnDestroy(){
		// Detaches every handler this button may have attached and clears the Register flag, so a
		// destroyed button leaves no callbacks behind.
		FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;
		ServerCommunication.RestoreProfileResponse -= ProfileRestored;
		ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
		ServerCommunication.IngnoreError((int)ResponseCodes.Register,false);
	}
	
	private void ServerCommunication_OnLoginResponse(int obj) {
		ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
		WaitingControl.Hide();
		ServerCommunication.RestoreProfileResponse -= ProfileRestored;
		// On OK, the offline profile is created first so that ContinueOnline finds
		// Profile.Current. A DBError repeats the create prompt, and other codes end the flow
		// silently.
		if(obj == (int)ResponseCodes.OK) {
			ContinueCreateOffline();
			ContinueOnline();
		} else if (obj == (int)ResponseCodes.DBError) {
			GuiManager.ShowAlert("?", "create_new_user", new string[]{"Yes", "No"}, new Action[]{CreateUser,null});
		}
	}
}
