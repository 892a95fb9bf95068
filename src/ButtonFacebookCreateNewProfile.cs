/*
 * Registers a new account using the Facebook user id. A click validates the profile name and sends
 * Register. On 0 the login handler creates the local profile and opens the main menu; on 34 it
 * restores the existing server profile with error 21 ignored. The restore handler creates a local
 * profile only on 21, then always opens the main menu and logs in with the Facebook id.
 */
using UnityEngine;

public class ButtonFacebookCreateNewProfile : UnityBehaviour
{
    [SerializeField]
    private UIInput inputProfileName;

    void Awake()
    {

    }

    void OnDestroy()
    {
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunicationOnLoginResponse;
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ServerCommunicationOnRestoreProfileResponse;
    }

    void ServerCommunicationOnLoginResponse(int obj)
    {
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunicationOnLoginResponse;

        // Code 34 switches to restoring the server profile instead of creating one. Error 21 is
        // ignored until the restore handler turns it back on.
        if (obj == 34)
        {
            ServerConnection.ServerCommunication.RestoreProfileResponse -= ServerCommunicationOnRestoreProfileResponse;
            ServerConnection.ServerCommunication.RestoreProfileResponse += ServerCommunicationOnRestoreProfileResponse;
            ServerConnection.ServerCommunication.IngnoreError(21, true);
            ServerConnection.ServerCommunication.RestoreCurrentUserProfile(true, string.Empty);
        }
        else
        {
            // Codes other than 0 and 34 only hide the waiting indicator and leave the user on this
            // screen.
            if (obj == 0)
            {
                ProfileManager.CreateNewProfile(inputProfileName.text, true);
                ShowProfileEditWindow();
            }
            WaitingControl.Hide();
        }
    }

    void ServerCommunicationOnRestoreProfileResponse(int obj)
    {
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ServerCommunicationOnRestoreProfileResponse;

        // Only on 21 is a fresh local profile created; any other code goes straight to the main
        // menu.
        if (obj == 21)
        {
            ProfileManager.CreateNewProfile(inputProfileName.text, true);
        }
        ShowProfileEditWindow();
        ServerConnection.ServerCommunication.IngnoreError(21, false);
        WaitingControl.Hide();
    }

    /// <summary>
    /// Clears history, opens the main menu and logs in with the Facebook user id.
    /// </summary>
    void ShowProfileEditWindow()
    {
        GuiManager.ClearNavigationHistory();
        GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        ServerConnection.ServerCommunication.LogIn(FacebookManager.UserId);
    }

    void OnClick()
    {
        if (FacebookManager.IsUserLoggedIn)
        {
            // The handler is subscribed before the name check, so a failed check leaves it
            // attached until a later login response or OnDestroy.
            ServerConnection.ServerCommunication.LoginResponse -= ServerCommunicationOnLoginResponse;
            ServerConnection.ServerCommunication.LoginResponse += ServerCommunicationOnLoginResponse;

            if (inputProfileName.text.Length < 1
                || !RegexUtils.IsValidProfileName(inputProfileName.text))
            {
                GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[] { "ok" });
                return;
            }

            if (!ServerConnection.ServerCommunication.Register(FacebookManager.UserId))
            {
                string message = Localization.Get("no_internet") + System.Environment.NewLine +
                                 System.Environment.NewLine + Localization.Get("continue_without_online");
                // "Yes" slides the content panel to screen 2; "No" has no action.
                GuiManager.ShowAlert("?", message,
                                     new[] { "Yes", "No" },
                                     new System.Action[] { () => ContentPanel.SlideToScreen(2), null });
            }
            else
            {
                WaitingControl.Show();
            }
        }
        else
        {
            GuiManager.ShowAlert("error", "need_login_to_facebook");
        }
    }
}
