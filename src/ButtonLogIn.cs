/*
 * Drives one button that either registers or logs in the current profile, or switches to another
 * account, depending on registerOrLogin. Each click passes through Validate before any server
 * call. In register/login mode, a registered profile may log in only with its own email, and an
 * unregistered one registers. In switch mode, a confirmation alert hands the inputs to
 * ProfileManager.SwitchUser with ProfileRestored as the callback. Both response handlers hide the
 * waiting indicator and clear the password on a nonzero code.
 */
using System;
using UnityEngine;

public class ButtonLogIn : UnityBehaviour
{
    public UIInput emailInput;
    public UIInput passInput;
    public UILocalize buttonCaption;

    /// <summary>
    /// True selects register-or-login behaviour; false selects switching to the account typed into
    /// the inputs.
    /// </summary>
    public bool registerOrLogin;

    private void Awake()
    {
        CheckLabelText();
    }

    private void OnEnable()
    {
        CheckLabelText();
    }

    private void OnClick()
    {
        if (Validate())
        {
            if (registerOrLogin)
            {
                if (Profile.Current.Registered)
                {
                    if (!emailInput.text.Equals(Profile.Current.Email, StringComparison.OrdinalIgnoreCase))
                    {
                        GuiManager.ShowAlert("error", string.Format(Localization.Get("error_u_logged_in_with_specified_email"), Profile.Current.Email));
                    }
                    else
                    {
                        // Removing before adding leaves the handler subscribed at most once, even
                        // after repeated clicks.
                        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
                        ServerConnection.ServerCommunication.LoginResponse += ServerCommunication_OnLoginResponse;

                        // The waiting indicator shows only if LogIn returned true;
                        // ServerCommunication_OnLoginResponse hides it later.
                        if (ServerConnection.ServerCommunication.LogIn(Profile.Current.Email, passInput.text))
                        {
                            WaitingControl.Show();
                        }
                    }
                }
                else
                {
                    if (ServerConnection.ServerCommunication.Register(emailInput.text, passInput.text, string.Empty))
                    {
                        UnityBehaviour.Active(Transform, false, true);
                    }
                }
            }
            else
            {
                if (emailInput.text.Equals(Profile.Current.Email, StringComparison.OrdinalIgnoreCase))
                {
                    GuiManager.ShowAlert("error", "error_u_already_logged_in_with_that_email");
                }
                else
                {
                    // Only "Yes" has an action, and "No" maps to null. The lambda reads both
                    // inputs when Yes is pressed, not when the button was clicked.
                    GuiManager.ShowAlert("switch_user_dialog_caption", Profile.Current.Registered ? "switch_user_dialog_message" : "switch_user_dialog_message_not_regd", new[]
                    {
                        "Yes", "No"
                    }, new Action[]
                    {
                        () => ProfileManager.SwitchUser(ProfileRestored, emailInput.text, passInput.text, string.Empty),
                        null
                    });
                }
            }
        }
    }

    private bool Validate()
    {    
        if (Profile.Current == null)
        {
            GuiManager.ShowAlert("error", "no profile created");
            return false;
        }

        if (!RegexUtils.IsValidEmail(emailInput.text))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_email_caption", new[]{ "ok" });
            return false;
        }

        // Passwords under four characters are rejected: "abc" (length 3) fails and "abcd" passes.
        if (passInput.text.Length < 4)
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_pass_caption", new[]{ "ok" });
            return false;
        }

        return true;
    }

    private void CheckLabelText()
    {
        // Inputs are emptied only while LogedIn is below 1; otherwise typed values survive
        // re-enabling.
        if (ServerConnection.ServerCommunication.LogedIn < 1)
        {
            emailInput.text = string.Empty;
            passInput.text = string.Empty;
        }
        if (!registerOrLogin)
        {
            buttonCaption.key = "login_caption";
        }
        else
        {
            // A null profile falls through to login_caption.
            if (Profile.Current != null && !Profile.Current.Registered)
            {
                buttonCaption.key = "register_caption";
            }
            else
            {
                buttonCaption.key = "login_caption";
            }
        }
    }

    private void ProfileRestored(int errCode)
    {
        // Detaches first, so a later restore response cannot re-enter this handler; OnDestroy does
        // the same.
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;

        // Zero means success: it logs in with the restored profile's stored credentials, resets
        // navigation to the main menu and empties both inputs. Any other code only clears the
        // password.
        if (errCode == 0)
        {
            ServerConnection.ServerCommunication.LogIn(Profile.Current.Email, Profile.Current.Password);
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
            emailInput.text = string.Empty;
            passInput.text = string.Empty;
        }
        else
        {
            LoginInputsFlush.ClearPassInput();
        }

        WaitingControl.Hide();
    }

    private void OnDestroy()
    {
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
    }

    private void ServerCommunication_OnLoginResponse(int obj)
    {
        // A nonzero code counts as failure; only the password is cleared, and the email is kept.
        if (obj != 0)
        {
            LoginInputsFlush.ClearPassInput();
        }

        WaitingControl.Hide();
    }
}
