using Assets.Scripts.Utils;
using ServerConnection;
using UnityEngine;

public class LoginFormControl : UnityBehaviour
{
    public Transform LoginObjectsGui;
    public Transform LogoffObjectsGui;
    public Transform LoginFormFooter;
    public UILocalize LoginLabelLoc;
    public UILabel LoginLabel;

    private void Awake()
    {
        ServerCommunication.CheckConnectionEnd -= ConnectionChecked;
        ServerCommunication.CheckConnectionEnd += ConnectionChecked;

        ServerCommunication.GameStartResponseRecieved -= GameStartResponseRecieved;
        ServerCommunication.GameStartResponseRecieved += GameStartResponseRecieved;

        ServerCommunication.LoginResponse -= LoginResponse;
        ServerCommunication.LoginResponse += LoginResponse;

        Invoke("CheckConnection", 1.0f);

        DontDestroyOnLoad(gameObject);

        Active(LoginFormFooter, false, true);
        Active(LogoffObjectsGui, false, true);
        Active(LoginObjectsGui, false, true);

        InvokeRepeating("CheckNeedToRestore", 60.0f, 60.0f);
    }

    private void CheckConnection()
    {
        if (!ServerCommunication.ConnetionOk)
        {
            ServerCommunication.InitializeConnection();
        }
    }

    private void ConnectionChecked(bool online)
    {
        if (online)
        {
            if (ServerCommunication.LogedIn == -1)
            {
                ServerCommunication.UserStartGame();
            }
        }
        else
        {
            SetLoginLabelText(online);
        }
    }

    private void GameStartResponseRecieved(bool status)
    {
        if (ServerCommunication.LogedIn == 1 && Profile.Current != null)
        {
            SetLoginLabelText(true);
        }
    }

    void LoginResponse(int errorcode)
    {
        if (errorcode == 0)
        {
            if (ServerCommunication.LogedIn == 1 && Profile.Current != null)
            {
                SetLoginLabelText(true);
                Active(LoginFormFooter, true, true);
                Active(LogoffObjectsGui, false, true);
                Active(LoginObjectsGui, false, true);
            }
        }
        else
        {
            Active(LoginFormFooter, true, true);
            Active(LogoffObjectsGui, false, true);
            Active(LoginObjectsGui, true, true);
        }
    }

    private void CheckNeedToRestore()
    {
        ServerCommunication.CheckNeedToRestore();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
#if UNITY_IPHONE || UNITY_ANDROID
            ServerCommunication.CheckConnection();
#endif
        }
    }


    void OnEnable()
    {
        Active(LoginFormFooter, true, true);
        Active(LogoffObjectsGui, false, true);
        Active(LoginObjectsGui, false, true);
    }

    void OnDestroy()
    {
        ServerCommunication.GameStartResponseRecieved -= GameStartResponseRecieved;
        ServerCommunication.LoginResponse -= LoginResponse;
        ServerCommunication.CheckConnectionEnd -= ConnectionChecked;

        CancelInvoke();
    }

    void SetLoginLabelText(bool isOnline)
    {
        if (isOnline )
        {
            if (FacebookManager.IsUserLoggedIn)
            {
                FacebookManager.GetNewUserRegistrationInfo((regInfo, error) =>
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        Profile.Current.Socialization.FacebookName = regInfo.ProfileName ;
                    }

                    LoginLabelLoc.key = (string.IsNullOrEmpty(Profile.Current.Socialization.FacebookName)
                                                     ? Profile.Current.Email
                                                     : Profile.Current.Socialization.FacebookName);
                });
            }
            else if (!Profile.Current.Socialization.FacebookLinked)
            {
                LoginLabelLoc.key = Profile.Current.Email;
            }
            else
            {
                LoginLabelLoc.key = (string.IsNullOrEmpty(Profile.Current.Socialization.FacebookName)
                                                 ? Profile.Current.Email
                                                 : Profile.Current.Socialization.FacebookName);
            }
        }
        else
        {
            GuiManager.ShowAlert("error", "no_internet", new string[] { "Ok" }, new System.Action[1], null);
            LoginLabelLoc.key = "guest_account";
        }
    }
}
