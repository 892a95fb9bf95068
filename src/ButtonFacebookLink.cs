/*
 * Link button shown only while the current profile is not linked to Facebook. The sprite turns
 * white once FacebookManager has initialised, either at once or through InitComplete. OnEnable
 * rechecks visibility every 5 seconds after a 2-second delay and after each link response, so the
 * button hides itself once linking succeeds.
 */
using UnityEngine;

public class ButtonFacebookLink : UnityBehaviour
{

    [SerializeField]
    private UISlicedSprite sprite;

    void Awake()
    {
        if (FacebookManager.IsInitialized)
        {
            FBInited();
        }
        else
        {
            // FBInited unsubscribes itself, so it runs at most once.
            FacebookManager.InitComplete += FBInited;
        }
    }

    void Start()
    {
        // The method is invoked by name, so renaming OnEnable breaks the timer; OnDestroy cancels
        // it.
        InvokeRepeating("OnEnable", 2, 5);
    }

    void OnDestroy()
    {
        CancelInvoke("OnEnable");
    }

    void FBInited()
    {
        FacebookManager.InitComplete -= FBInited;
        sprite.color = Color.white;
    }

    void OnEnable()
    {
        // With no current profile, visibility is left as it is.
        if (Profile.Current != null)
        {
            Active(Transform, !Profile.Current.Socialization.FacebookLinked);
        }
    }

    void OnClick()
    {
        ServerConnection.ServerCommunication.LinkFacebookResponse -= ServerCommunicationOnLinkFacebookResponse;
        ServerConnection.ServerCommunication.LinkFacebookResponse += ServerCommunicationOnLinkFacebookResponse;
        FacebookManager.Link();
    }

    void ServerCommunicationOnLinkFacebookResponse(int errorCode)
    {
        ServerConnection.ServerCommunication.LinkFacebookResponse -= ServerCommunicationOnLinkFacebookResponse;
        // Visibility is refreshed whatever the error code.
        OnEnable();
    }
}
