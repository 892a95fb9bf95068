/*
 * Creates a local profile without the server. The name comes from the input field, or the
 * localized "guest" when no field is assigned. It is validated, and on success navigation history
 * is cleared and the main menu opens.
 */
using UnityEngine;

public class ButtonCreateProfileOffline : UnityBehaviour
{

    [SerializeField]
    private UIInput inputProfileName;

    void OnClick()
    {
        var name = Localization.Get("guest");
        if (inputProfileName != null)
        {
            name = inputProfileName.text;
        }
        if (name.Length < 1 || !RegexUtils.IsValidProfileName(name))
        {
            GuiManager.ShowAlert("invalid_caption", "invalid_profilename_caption", new string[] { "ok" });
            return;
        }

        if (name != null)
        {
            if (ProfileManager.CreateNewProfile(name, true))
            {
                GuiManager.ClearNavigationHistory();
                GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
            }
        }
    }
}
