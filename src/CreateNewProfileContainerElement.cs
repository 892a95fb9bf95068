/*
 * Provides the entry types for the create-profile screen, of which only the Facebook variant has
 * behaviour. That variant shows the profile block once a Facebook login is present. On mobile it
 * also fills the name field from the account's registration info when the name is valid. It
 * listens to FacebookManager.LoginComplete until a successful login or until it is destroyed.
 */
using System;
using UnityEngine;


public class CreateNewProfileContainerElement : ContainerElementBase
{
    public override void Init()
    {
    }
}

public class CreateNewProfileOffline : CreateNewProfileContainerElement
{
}

public class CreateNewProfileFacebook : CreateNewProfileContainerElement
{
    [SerializeField]
    private Transform profile;

    [SerializeField]
    private UIInput profileNameInput;

    private UILocalize profileNameText;

    private void Awake()
    {
        if (!FB.IsLoggedIn)
        {
            // Removing the handler before adding it keeps a repeated Awake from registering it
            // twice.
            FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;
            FacebookManager.LoginComplete += FacebookManagerOnLoginComplete;
        }
        profileNameText = profileNameInput.label.GetComponent<UILocalize>();
    }

    void OnEnable()
    {
        profile.Active(FacebookManager.IsUserLoggedIn);
        // When the user is already logged in, the handler is called directly. The name is filled
        // only while the field is still empty, so text the user typed is kept.
        if (FacebookManager.IsUserLoggedIn && string.IsNullOrEmpty(profileNameInput.text)) FacebookManagerOnLoginComplete(true);
    }
    
    private void FacebookManagerOnLoginComplete(bool obj)
    {
        if (obj)
        {
            FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;

            if (Version.IsAndroid || Version.IsIOs)
            {
                // The name fills both the input text and the label's localize key. A name that
                // fails RegexUtils.IsValidProfileName is not applied.
                FacebookManager.GetNewUserRegistrationInfo((RegInfo, error) =>
                {
                    if (string.IsNullOrEmpty(error) && RegexUtils.IsValidProfileName(RegInfo.ProfileName))
                    {
                        FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;
                        profile.Active(true);
                        var name = RegInfo.ProfileName;
                        profileNameText.key = profileNameInput.text = name;
                    } else if (Version.IsDebug)
                    {
                        Debug.LogError("Error: can't get new user registration info: " + error);
                    }
                });
            } else
            {
                // On other platforms a successful login only reveals the profile block.
                profile.Active(true);
            }
            
        }
    }    

    private void OnDestroy()
    {
        // Unsubscribing here keeps the static event from calling into a destroyed object.
        FacebookManager.LoginComplete -= FacebookManagerOnLoginComplete;
    }
}

public class CreateNewProfileEmail : CreateNewProfileContainerElement
{ 
}
