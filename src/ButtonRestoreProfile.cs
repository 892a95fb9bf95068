/*
 * Restores an existing profile from an email and password in two server round trips. A click
 * validates the inputs, then logs in. A successful login triggers a user switch, whose reply
 * either opens the main menu or, on code 21, offers to create a new profile tied to the same
 * account. A shared waiting indicator is shown before each request and hidden when its reply
 * arrives.
 */
using UnityEngine;

public class ButtonRestoreProfile : UnityBehaviour {
	
	public UIInput inputEmail;
	public UIInput inputPass;
	public UIInput inputProfileName;
	
	private void OnClick() {
		if (Validate()) {
			// Removing the handler before adding it keeps a single subscription even after
			// repeated clicks, so each reply runs the handler once.
			ServerConnection.ServerCommunication.LoginResponse -= LoginResponse;
			ServerConnection.ServerCommunication.LoginResponse += LoginResponse;
			
			WaitingControl.Show();
			ServerConnection.ServerCommunication.LogIn(inputEmail.text, inputPass.text);
		}
	}
	
	/// <summary>
	/// The handler unsubscribes itself so later login replies do not re-enter this flow. Any
	/// nonzero code only hides the waiting indicator.
	/// </summary>
	private void LoginResponse(int errorCode) {
		ServerConnection.ServerCommunication.LoginResponse -= LoginResponse;
		
		WaitingControl.Hide();
		
		if (errorCode == 0) {
			ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
			ServerConnection.ServerCommunication.RestoreProfileResponse += ProfileRestoreResponse;			
			
			WaitingControl.Show();			
			ServerConnection.ServerCommunication.SwitchUser(inputEmail.text, inputPass.text, string.Empty, true, string.Empty);
		}
	}
	
	/// <summary>
	/// Only the Yes button of the code 21 alert is bound to an action.
	/// </summary>
	void ProfileRestoreResponse(int errorCode){
		
		WaitingControl.Hide();
		ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
		if(errorCode == 0) {
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
		}
		else if(errorCode == 21){
			GuiManager.ShowAlert("error", "error_code_21_continue_create_profile", new string[2] {"Yes", "No"}, new System.Action[2] {ContinueCreateNewProfileWithExistingAccount, null});
		}	
	}		
	
	void ContinueCreateNewProfileWithExistingAccount(){
		// An empty profile name stops here with an alert, and no profile is created.
		if (inputProfileName.text.Length < 1) {				
			GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[]{"ok"});
			return;			
		}
		
		if (ProfileManager.CreateNewProfile(inputProfileName.text, true)) {				
			Profile.Current.RegisterEmail(inputEmail.text);
			Profile.Current.RegisterPassword(inputPass.text);
			GuiManager.ClearNavigationHistory();
			GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
			GuiManager.ShowGUIScreen(GUIScreen.ProfileEditScreen, true);
		}
					
	}	
	
   	private bool ShowInput;
   	private Vector3 TranslatePosition, InitialPosition;		
   	
    /// <summary>
    /// Checks run in order and stop at the first failure, each with its own alert. The email must
    /// match the pattern and the password must have at least 4 characters ("abc" fails, "abcd"
    /// passes). The server connection must be up; that alert's Yes retries the connection.
    /// </summary>
    private bool Validate() {
    	if (!RegexUtils.IsValidEmail(inputEmail.text)) {			
			GuiManager.ShowAlert("invalid_caption", "invalid_email_caption");
            return false;
        }
		
     	if (inputPass.text.Length < 4) {			
			GuiManager.ShowAlert("invalid_caption", "invalid_pass_caption");
            return false;
        }
        
		if (!ServerConnection.ServerCommunication.ConnetionOk) {
			GuiManager.ShowAlert("error","no_connection", new string[2] {"Yes", "No"}, new System.Action[2] {CheckConnectionAgain, null});
            return false;
        }
		
        return true;
    }
    void CheckConnectionAgain(){
    	ServerConnection.ServerCommunication.InitializeConnection();
    }
    
    /// <summary>
    /// The login handler is not removed here because it removes itself when its reply arrives.
    /// </summary>
    void OnDestroy() {
		ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
    }			
}
