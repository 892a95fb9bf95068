/*
 * Logs in with email and password and falls back to registering. A click validates the input and
 * restores the profile through ProfileManager.SwitchUser, with error 19 ignored. ProfileRestored
 * then either logs in and opens the main menu, or on 19 calls CreateUser to register. The
 * LoginResponse handler finishes a registration by creating the local profile, attaching
 * credentials and logging in, or on 14 asks whether to create a new user.
 */
using UnityEngine;

public class ButtonCreateorLogin : UnityBehaviour
{

    public UIInput emailInput;
    public UIInput passInput;
    public UIInput profileInput;
    /// <summary>
    /// Its checked state goes to SwitchUser as the last argument.
    /// </summary>
    public CheckBox anotherDevise;

    void Awake()
    {
    }

    void OnClick()
    {
        if (Validate())
        {

			Debug.Log("On Login Click");						
            ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
            ServerConnection.ServerCommunication.LoginResponse += ServerCommunication_OnLoginResponse;
            // Code 19 is ignored only while the restore is pending; ProfileRestored and OnDestroy
            // switch it back.
            ServerConnection.ServerCommunication.IngnoreError(19, true);
            ProfileManager.SwitchUser(ProfileRestored, emailInput.value, passInput.value, string.Empty, anotherDevise.isChecked);
            WaitingControl.Show();
        }
    }

    /// <summary>
    /// Unlike ButtonCreateProfile, both email and password are required here.
    /// </summary>
    bool Validate()
    {

        if (!RegexUtils.IsValidEmail(emailInput.text))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_email_caption", new string[] { "ok" });
            return false;
        }

        if (passInput.text.Length < 4)
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_pass_caption", new string[] { "ok" });
            return false;
        }
        return true;
    }

	/// <summary>
	/// Completion callback passed to SwitchUser. Code 0 means restored, 19 leads to registration,
	/// and any other code just hides the waiting indicator.
	/// </summary>
	void ProfileRestored(int errCode)
    {
		Debug.Log("On Profile Restore");
		// Ends any Facebook session before continuing with the email account.
		if (FacebookManager.IsInitialized)
		{
			FacebookManager.Logoff();
		}

        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        ServerConnection.ServerCommunication.IngnoreError(19, false);
        WaitingControl.Hide();
        if (errCode == 0)
        {
            ServerConnection.ServerCommunication.LogIn(emailInput.value, passInput.value);
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        }
        else if (errCode == 19)
        {
            CreateUser();
        }
    }

    /// <summary>
    /// Subscribes to LoginResponse before registering so the result reaches
    /// ServerCommunication_OnLoginResponse. The profile name is checked only here, because
    /// restoring an existing account does not use it.
    /// </summary>
    void CreateUser()
    {
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
        ServerConnection.ServerCommunication.LoginResponse += ServerCommunication_OnLoginResponse;
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        if (profileInput.value.Length < 1
            || !RegexUtils.IsValidProfileName(profileInput.value))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[] { "ok" });
            return;
        }

        // Without a connection it only shows an informational Ok alert; no offline fallback is
        // offered on this path.
        if (!ServerConnection.ServerCommunication.ConnetionOk)
        {
            string message = Localization.Get("no_internet") + System.Environment.NewLine + System.Environment.NewLine +
                             Localization.Get("continue_without_online");
            GuiManager.ShowAlert("?", message, new string[] { "Ok" }, new System.Action[] { null });
            return;
        }

        // Logs off the current profile before registering the new account.
        ProfileManager.Logoff();
        ServerConnection.ServerCommunication.Register(emailInput.value, passInput.value, string.Empty);
        WaitingControl.Show();
    }

    /// <summary>
    /// Reached only from the login handler after a successful registration.
    /// </summary>
    void ContinueCreateOffline()
    {
        if (ProfileManager.CreateNewProfile(profileInput.value, true))
        {
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        }
        else
        {
            GuiManager.ShowAlert("?", "Can't create profile.", new string[] { "Ok" }, new System.Action[] { null });
        }
    }

    void ContinueOnline()
    {
        if (Profile.Current != null)
        {
            Profile.Current.RegisterEmail(emailInput.value);
            Profile.Current.RegisterPassword(passInput.value);
        }
    }

    /// <summary>
    /// Removes both handlers and restores error 19 handling in case the screen closes mid-request.
    /// </summary>
    void OnDestroy()
    {
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
        ServerConnection.ServerCommunication.IngnoreError(19, false);
    }

    /// <summary>
    /// Code 0: creates the local profile, attaches the credentials and logs in. Code 14: asks for
    /// confirmation and runs CreateUser again on Yes. Any other code only hides the waiting
    /// indicator.
    /// </summary>
    void ServerCommunication_OnLoginResponse(int obj)
    {
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
        WaitingControl.Hide();
		ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        if (obj == 0)
        {
            ContinueCreateOffline();
            ContinueOnline();
            ServerConnection.ServerCommunication.LogIn(emailInput.value,passInput.value);
        }
        else if (obj == 14)
        {
            GuiManager.ShowAlert("?", "create_new_user", new string[] {"Yes", "No"}, new System.Action[] { CreateUser, null });
        }
    }
}
