/*
 * Creates a profile from name, email and password fields. If both email and password are empty, it
 * offers offline creation. Otherwise it registers on the server and waits for LoginResponse; on
 * success that handler creates the local profile and attaches the credentials. If the register
 * request cannot be sent, offline creation is offered instead.
 */
using UnityEngine;

public class ButtonCreateProfile : UnityBehaviour
{
    public UIInput inputProfileName;
    public UIInput inputEmail;
    public UIInput inputPass;

    bool ShowInput = false;
    Vector3 TranslatePosition;
    Vector3 InitialPosition;

    void OnClick()
    {
        if (Validate())
        {
            // Only when both fields are empty; an email with an empty password still passes
            // Validate and reaches Register.
            if (inputEmail.text == string.Empty && inputPass.text == string.Empty)
            {
                GuiManager.ShowAlert("?", "continue_without_online",
                                     new string[] { "Yes", "No" }, new System.Action[] { ContinueCreateOffline, null });
                return;
            }

            // Removing before adding keeps exactly one subscription, however many times the button
            // is clicked.
            ServerConnection.ServerCommunication.LoginResponse -= LoginResponse;
            ServerConnection.ServerCommunication.LoginResponse += LoginResponse;
            // A false return is treated as no connection. A true return means the request went out
            // and the answer arrives through LoginResponse.
            if (!ServerConnection.ServerCommunication.Register(inputEmail.text, inputPass.text, string.Empty))
            {
                var message = Localization.Get("no_internet") + System.Environment.NewLine + System.Environment.NewLine +
                              Localization.Get("continue_without_online");
                GuiManager.ShowAlert("?", message,
                                     new string[] { "Yes", "No" }, new System.Action[] { ContinueCreateOffline, null });
            }
            else
            {
                WaitingControl.Show();
            }
        }
    }

    void LoginResponse(int errorCode)
    {
        WaitingControl.Hide();
        // One-shot handler: it unsubscribes itself after the first response.
        ServerConnection.ServerCommunication.LoginResponse -= LoginResponse;
        if (errorCode == 0)
        {
            // Credentials are attached only if a different profile became current, meaning
            // ContinueCreateOffline actually switched to a new one.
            var previousProfile = Profile.Current;
            ContinueCreateOffline();
            if (Profile.Current != null && Profile.Current != previousProfile)
                ContinueOnline();
        }
    }

    /// <summary>
    /// Drops the subscription so a late server response does not call into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        ServerConnection.ServerCommunication.LoginResponse -= LoginResponse;
    }
    void ContinueCreateOffline()
    {
        WaitingControl.Hide();
        if (ProfileManager.CreateNewProfile(inputProfileName.text, true))
        {
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        }
    }

    void ContinueOnline()
    {
        if (Profile.Current != null)
        {
            Profile.Current.RegisterEmail(inputEmail.text);
            Profile.Current.RegisterPassword(inputPass.text);
        }
    }

    /// <summary>
    /// Checks run in order: email, password, name. The first failure shows an alert and stops. An
    /// empty email or password skips its check, but a name is required; for example, the password
    /// "abc" fails because 3 &lt; 4.
    /// </summary>
    bool Validate()
    {
        if (inputEmail.text != string.Empty
            && !RegexUtils.IsValidEmail(inputEmail.text))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_email_caption", new string[] { "ok" });
            return false;
        }

        if (inputPass.text != string.Empty
            && inputPass.text.Length < 4)
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_pass_caption", new string[] { "ok" });
            return false;
        }

        if (inputProfileName.text.Length < 1
            || !RegexUtils.IsValidProfileName(inputProfileName.text))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[] { "ok" });
            return false;
        }
        return true;
    }
}
