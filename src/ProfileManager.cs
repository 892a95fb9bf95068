/*
 * Unity component that keeps the player's active profile and a list of profile names in static
 * state. It persists profiles to a single file under the platform storage path, plus a few
 * PlayerPrefs keys. Awake runs Init, which enforces one live instance, loads the saved profile or
 * shows the first-run screen, and hooks content-initialization saving. Login callbacks (Unity
 * Social authentication, Google Play, resultSuccess) store an id and name in the static uid/up/un
 * fields and request a server profile restore through SwitchUser. ProfileRestored then either logs
 * in or, on code 19, registers a new account through CreateUser. A successful registration ends in
 * a new local profile carrying that id and password value.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;
using Secure;

public class ProfileManager : UnityBehaviour
{

    /// <summary>
    /// Game use ONE profile, so when we save it => only one profile will be saved
    /// </summary>
    private const string ProfileCollectionKey = "allprofiles";
    private const string LastWeaponUniqueId = "lwuid";
    private const string LastUsedProfileKey = "lastprofile";
    /// <summary>
    /// Joins names in the stored collection string, which is why CreateNewProfile refuses names
    /// containing this character.
    /// </summary>
    private const char ProfilesNamesSeparator = ';';

    #region Properties
    public static Profile ActiveProfile { get; private set; }
    public static List<string> ProfileNamesCollection { get; private set; }
    #endregion

    public static ProfileManager Instance { get; private set;}


    /// <summary>
    /// uid, up and un are shared by the login flow: the account id, the value sent as password, and
    /// the display name. The login callbacks set them, and CreateUser,
    /// ServerCommunication_OnLoginResponse and ProfileRestored read them later.
    /// </summary>
    static string uid = null;
    static string up = null;
    static string un = null;


    #region Createing/Deleting Profiles

    public static bool CreateNewProfile(string profilename = "player", bool setAsCurrent = false)
    {


        // The uniqueness check is skipped while the names list is still null, that is, before Init
        // has created it.
        if (ProfileNamesCollection != null && ProfileNamesCollection.Contains(profilename))
        {
            Debug.LogWarning("Profile name must be unique");
            return false;
        }

        if (profilename.Contains(ProfilesNamesSeparator.ToString()))
        {
            Debug.LogWarning("Profile name contains forbidden symbols");
            return false;
        }

        // The new profile is saved whether or not setAsCurrent is true; only then does it
        // optionally become the active one.
        Profile p = new Profile(profilename);
        p.Save(true);
        if (setAsCurrent)
        {
            ActiveProfile = p;
        }
        return true;
    }

    public static void SaveProfile(Profile pr, bool saveToServer = true)
    {
        // A null or empty name writes nothing and skips the cloud backup.
        if (pr.ProfileName == null || pr.ProfileName == string.Empty)
        {
            return;
        }
        // A new name rewrites the whole collection string; for example, ["player","bob"] is stored
        // as "player;bob;", and the trailing separator is dropped again by RemoveEmptyEntries in
        // GetProfileNames.
        if (!ProfileNamesCollection.Contains(pr.ProfileName))
        {
            ProfileNamesCollection.Add(pr.ProfileName);



            StringBuilder allProfilesString = new StringBuilder();
            foreach (string pn in ProfileNamesCollection)
            {
                allProfilesString.Append(pn + ProfilesNamesSeparator);
            }
            PlayerPrefs.SetString(ProfileCollectionKey, allProfilesString.ToString());
        }
		
        PlayerPrefs.SetString(LastUsedProfileKey, pr.ProfileName);
        try
        {

            // Every profile is written to the same "profile" file, whatever its name, so saving
            // one replaces the previous contents.
            FileWrapper.WriteAllText(GetProfilePath() + "/profile", pr.Serealize(saveToServer));
        }
        catch (Exception e)
        {
            // Write errors are only logged, so PlayerPrefs are still flushed and the cloud backup
            // still runs afterwards.
            Debug.LogError("Error: can't save profile: " + e.Message + Environment.NewLine + e.StackTrace);           
        }
        PlayerPrefs.Save();
        CloudBackupService.BackUp();
    }

    //delete a saved profile
    public static void DeleteProfile(string name)
    {
        // Closing first saves the active profile before its name is dropped from the list.
        if (name == ActiveProfile.ProfileName)
        {
            CloseProfile();
        }
        int ind = ProfileNamesCollection.IndexOf(name);
        if (ind >= 0)
        {
            ProfileNamesCollection.RemoveAt(ind);
            StringBuilder allProfilesString = new StringBuilder();
            foreach (string pn in ProfileNamesCollection)
            {
                allProfilesString.Append(pn + ProfilesNamesSeparator);
            }
            PlayerPrefs.SetString(ProfileCollectionKey, allProfilesString.ToString());

            // Removing the key named after the profile also matters because GetProfileNames keeps
            // only names that still have such a key.
            PlayerPrefs.DeleteKey(name);

            if (PlayerPrefs.HasKey(LastUsedProfileKey) && PlayerPrefs.GetString(LastUsedProfileKey) == name)
            {
                PlayerPrefs.DeleteKey(LastUsedProfileKey);
            }
        }
    }

    #endregion

    #region Misc

    /// <summary>
    /// Returns 0 when no id has ever been stored.
    /// </summary>
    public static int GetLastWeaponUniqueId()
    {
        if (PlayerPrefs.HasKey(LastWeaponUniqueId))
        {
            return PlayerPrefs.GetInt(LastWeaponUniqueId);
        }
        return 0;
    }

    public static void SetLastWeaponUniqueId(int id)
    {
        PlayerPrefs.SetInt(LastWeaponUniqueId, id);
    }

    public static void CloseProfile()
    {
        ActiveProfile.Save(true);
        ActiveProfile = null;
    }

    /// <summary>
    /// Does nothing without an active profile. Otherwise it saves, forgets the last-used name,
    /// clears the stored login keys, deletes the profile file and logs off Facebook, in that order.
    /// </summary>
    public static void Logoff()
    {
        if (ActiveProfile != null)
        {
            ActiveProfile.Save(true);
            ActiveProfile = null;

            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(LastUsedProfileKey)))
            {
                PlayerPrefs.DeleteKey(LastUsedProfileKey);
                PlayerPrefs.Save();
            }

            ClearPrefs();
            try
            {
                FileWrapper.Delete(GetProfilePath() + "/profile");
            }
            catch (Exception e)
            {
                Debug.LogError("Error: can't delete profile: " + e.Message + Environment.NewLine + e.StackTrace);
            }

            FacebookManager.Logoff();
        }
    }

    public static void SetActiveProfile(Profile pr)
    {
        ActiveProfile = pr;
        PlayerPrefs.SetString(LastUsedProfileKey, pr.ProfileName);
    }

    #endregion


    #region Locale



    /// <summary>
    /// Belarusian, Ukrainian and SerboCroatian share the "Russian" result, and any unlisted
    /// language falls back to "English".
    /// </summary>
    public static string GetSystemDefaultLanguage()
    {
        
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.SerboCroatian:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Ukrainian:
                return "Russian";

            case SystemLanguage.Spanish:
                return "Espanol";

            case SystemLanguage.Chinese:
                return "Chinese";

            case SystemLanguage.German:
                return "German";

            case SystemLanguage.Japanese:
                return "Japanese";

            default:
                return "English";
        }
    }

    #endregion Locale
	
    #region HelperMethods

    public static string GetDelayedReceiptPath()
    {
        return GetProfilePath() + "/receipts";
    }

    /// <summary>
    /// On Android the path comes from the current activity's getFilesDir() canonical path through
    /// JNI; elsewhere it is Application.persistentDataPath. The local variable up here shadows the
    /// static field of the same name.
    /// </summary>
    public static string GetProfilePath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject ifl = ca.Call<AndroidJavaObject>("getFilesDir");
            string path = ifl.Call<string>("getCanonicalPath");
            return path;
        }
        return Application.persistentDataPath;
    }

    #endregion

    #region Profile restore

    /*
     * Calling this method will switch current player profile to another one
     * from Profile descriptor.
     * This method doesn't check if current player is Facebook profile and won't restore it in this case 
     */
    public static void SwitchUser(Action<int> OnProfileResored, string facebookId)
    {
        // Empty email and password are passed, so the restore is driven by facebookId alone, with
        // the anotherDevice flag set to true.
        SwitchUser(OnProfileResored, string.Empty, string.Empty, facebookId);
    }

    /*
     * Calling this method will switch current player profile to another one
     * from Profile descriptor. This method doesn't check EMAIL + PASSWORd
     * for correctness since it's being checked on server
     * This method doesn't check if current player is Facebook profile and won't restore it in this case 
     */
    public static void SwitchUser(Action<int> OnProfileResored, string email, string pass, string facebookId)
    {
        // This overload sends the request before subscribing the callback. The -= before += keeps
        // the same handler from being attached twice across repeated calls.
        ServerConnection.ServerCommunication.SwitchUser(email, pass, facebookId, true, string.Empty);
        ServerConnection.ServerCommunication.RestoreProfileResponse -= OnProfileResored;
        ServerConnection.ServerCommunication.RestoreProfileResponse += OnProfileResored;
    }

    /*
     * Calling this method will switch current player profile to another one
     * from Profile descriptor. This method doesn't check EMAIL + PASSWORd
     * for correctness since it's being checked on server
     * This method doesn't check if current player is Facebook profile and won't restore it in this case 
     * Remember that you should set this flag when logging in from OTHER device that was used before to avoid hacks!
     */
    public static void SwitchUser(Action<int> OnProfileResored, string email, string pass, string facebookId, bool anotherDevice)
    {
        // Here the callback is subscribed before the request is sent, so a response raised during
        // SwitchUser still reaches it.
        ServerConnection.ServerCommunication.RestoreProfileResponse -= OnProfileResored;
        ServerConnection.ServerCommunication.RestoreProfileResponse += OnProfileResored;
        ServerConnection.ServerCommunication.SwitchUser(email, pass, facebookId, anotherDevice, string.Empty);
    }


    #endregion

    #region MonoBehaviour Overrides
    /// <summary>
    /// Without force, a second instance destroys its own GameObject and stops. With force, the old
    /// instance's GameObject is destroyed and this one takes over.
    /// </summary>
    void Init(bool force = false)
    {
        if (Instance != null && !force)
        {        
            Destroy(gameObject);
            return;
        }

        if (Instance != null && force)
        { 
            Destroy(Instance.gameObject);            
            Instance = null;
        }

        //init profile here
        ProfileNamesCollection = new List<string>();
        // LoadProfile always runs first and sets ActiveProfile. The first-run screen appears only
        // when nothing loaded and the game is not inside a level, a network game, or a
        // level-loading or waiting state.
        if (!LoadProfile() && GameStateManager.CurrentState != GameState.InGame && 
            GameStateManager.CurrentState != GameState.InNetworkGame && 
            GameStateManager.CurrentState!=GameState.LoadingLevelInProgress && 
            GameStateManager.CurrentState != GameState.LevelStartingLoad && 
            GameStateManager.CurrentState != GameState.WaitingForOtherPlayer && 
            GameStateManager.CurrentState!=GameState.WaitingUserForStartLevel
            )
        {
            ClearPrefs();
            Debug.Log("Profile not loaded");
            //showing profile entering screen
            GuiManager.ShowGUIScreen(GUIScreen.FirstRunScreen, true);
        }
       
        {
            // This block runs whether or not a profile loaded. The -=/+= pair keeps the content
            // handler from being registered twice.
            DontDestroyOnLoad(gameObject);
            Instance = this;
            GameContent.RegisterManager(Instance);
            GameContent.OnGameContentInitialized -= GameContent_OnGameContentInitialized;
            GameContent.OnGameContentInitialized += GameContent_OnGameContentInitialized;
        }


        if (Version.Device == Device.KindleFire)
        {
            GameCircle.Initialize();
        }
        FacebookManager.Init();
        Analytics.Init();

		Debug.Log(Version.Device);
		// The "@gp" suffix is the one onGoogleConnect appends to Google Play ids, so only such
		// profiles trigger an automatic Google Play login. The "ProfileManager" argument is passed
		// as given.
		if (Version.Device == Device.Android)
		{
			Debug.Log(Profile.Current);
			if (Profile.Current != null) Debug.Log(Profile.Current.Email);
			if (Profile.Current != null && Profile.Current.Email.EndsWith("@gp"))
			{
				GooglePlay.Login("ProfileManager");
			}
		}
    }


	/// <summary>
	/// **** 오프라인모드에서 로그인을 진행할 때 오프라인모드에서 가지고있던 profile를 서버로 보내기전에 profile에 저장되지 않는 문제가 있다.
	/// *** 이 문제점을 방지하기 위해 game를 적재한 다음에 profile를 저장하게 옮겼다.
	/// </summary>
    void GameContent_OnGameContentInitialized(object sender, EventArgs e)
    {
		// Runs each time content initializes while subscribed; OnDestroy removes the subscription.
		if (Profile.Current != null) Profile.Current.Save(false);
    }

    protected void Awake()
    {
        Init();
    }
    #endregion

    /// <summary>
    /// An empty file, a missing file or an isolated-storage error returns false quietly. Any other
    /// exception also shows a critical alert and logs the exception type before returning false.
    /// </summary>
    private bool LoadProfile()
    {
        try
        {
            string profileData = FileWrapper.ReadAllText(GetProfilePath() + "/profile");
            if (string.IsNullOrEmpty(profileData))
                return false;

            ActiveProfile = Profile.Load(profileData);
            return (ActiveProfile != null);
        }
        catch (System.IO.FileNotFoundException)
        {
            return false;
        }
        catch (System.IO.IsolatedStorage.IsolatedStorageException)
        {
            return false;
        }
        catch (Exception e)
        {
            GuiManager.ShowAlert("CritError", "clp", new string[] { "ok" }, new Action[1], null);
            Debug.LogError("Error: can't load profile: " + e.GetType().ToString() + Environment.NewLine + e.Message);
        }

        return false;
    }

    /// <summary>
    /// Splits on the separator and drops empty entries; for example, "a;;b;" gives ["a","b"].
    /// Returns false only when nothing remains. Otherwise it rebuilds the list with just the names
    /// that have their own PlayerPrefs key, and returns true even if every name was filtered out.
    /// </summary>
    private static bool GetProfileNames(string strincollection)
    {
        string[] profiles = strincollection.Split(new char[] { ProfilesNamesSeparator }, StringSplitOptions.RemoveEmptyEntries);
        if (profiles.Length == 0)
        {
            return false;
        }
        ProfileNamesCollection = new List<string>(profiles.Length);
        foreach (string p in profiles)
        {
            if (PlayerPrefs.HasKey(p))
            {
                ProfileNamesCollection.Add(p);
            }
        }

        return true;
    }

    /// <summary>
    /// Deletes five fixed PlayerPrefs keys and flushes them to storage immediately.
    /// </summary>
    private static void ClearPrefs()
    {
        PlayerPrefs.DeleteKey("sid");
        PlayerPrefs.DeleteKey("email");
        PlayerPrefs.DeleteKey("pass");
        PlayerPrefs.DeleteKey("regd");
        PlayerPrefs.DeleteKey("lpsd");        
        PlayerPrefs.Save();
    }

    public void IosLogin()
    {
        // On success, up is derived from the account id, and server error 19 is ignored until
        // ProfileRestored turns that off. The restore is then requested with anotherDevice set to
        // true. On failure, the first-run login screen is shown.
        Social.localUser.Authenticate((success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id;
                uid = Social.localUser.id;
                un = Social.localUser.userName;
                up = ProfileEncoder.EncodeTo64(uid.Reverse());

                Debug.Log(userInfo);

                WaitingControl.Show();

                ServerConnection.ServerCommunication.IngnoreError(19, true);
                SwitchUser(ProfileRestored, uid, up, string.Empty, true);
            }
            else
            {
                Debug.Log("Authentication failed");
                GuiManager.ShowFirstRunScreen(false);
                GuiManager.ShowGUIScreen(GUIScreen.FirstRunLogin, true);
            }
        });
    }

	public void onGoogleConnect(string status)
	{
		Debug.Log("onGoogleConnect=" + status);
		// Any status other than "connect", or a missing id or name, falls through to the first-run
		// login screen.
		if (status.Equals("connect"))
		{
			uid = GooglePlay.GetUserId();
			un = GooglePlay.GetUserName();

			Debug.Log("userId=" + uid);
			Debug.Log("userName=" + un);
			if (uid != null && un != null)
			{
				// The "@gp" suffix is added before up is derived, so both the stored id and the
				// password value include it.
				uid = uid + "@gp";
				up = ProfileEncoder.EncodeTo64(uid.Reverse());
				WaitingControl.Show();
				ServerConnection.ServerCommunication.IngnoreError(19, true);
				SwitchUser(ProfileRestored, uid, up, string.Empty, true);
				return;
			}
		}
		GuiManager.ShowFirstRunScreen(false);
		GuiManager.ShowGUIScreen(GUIScreen.FirstRunLogin, true);
	}

    /// <summary>
    /// Switches the flow from restore to registration: it listens for the login response and
    /// detaches ProfileRestored. Without a connection, the alert's Ok button calls CreateUser
    /// again, so it repeats until a connection exists. Otherwise it logs off the current profile
    /// and registers uid/up.
    /// </summary>
    private void CreateUser() // game
    {
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
        ServerConnection.ServerCommunication.LoginResponse += ServerCommunication_OnLoginResponse;

        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;

        if (!ServerConnection.ServerCommunication.ConnetionOk)
        {
            string message = Localization.Get("no_internet") + Environment.NewLine + Environment.NewLine +
                Localization.Get("continue_without_online");
             GuiManager.ShowAlert("?", message,
                 new string[] { "Ok" }, new Action[] { CreateUser }, null);
            return;
        }

        Logoff();

        ServerConnection.ServerCommunication.Register(uid, up, string.Empty);
        WaitingControl.Show();
    }

    /// <summary>
    /// Code 0 creates a local profile named un and then attaches uid/up to it. Code 14 retries
    /// registration. Any other code only hides the waiting indicator.
    /// </summary>
    private void ServerCommunication_OnLoginResponse(int obj)
    {
        Debug.Log("ServerCommunication_OnLoginResponse," + obj);
        ServerConnection.ServerCommunication.LoginResponse -= ServerCommunication_OnLoginResponse;
        WaitingControl.Hide();
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        if (obj == 0)
        {
            ContinueCreateOffline(un);
            // Runs after the profile is created because ContinueOnline does nothing while
            // Profile.Current is null.
            ContinueOnline(uid, up);
        }
        else if (obj == 14)
        {
            CreateUser();
        }
    }


    private void ContinueCreateOffline(string name)  // in game
    {
        if (CreateNewProfile(name, true))
        {
            GuiManager.ShowFirstRunScreen(false);
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        }
        else
        {
            // The alert passes a one-element action array with a null entry, so Ok takes no
            // further action.
            GuiManager.ShowAlert("?", "Can't create profile.", new string[] { "Ok" }, new Action[1], null);
        }
    }

    private void ContinueOnline(string mail, string pass)
    {
        if (Profile.Current != null)
        {
            Profile.Current.RegisterEmail(mail);
            Profile.Current.RegisterPassword(pass);
        }
    }

    /// <summary>
    /// Always detaches itself, stops ignoring error 19 and hides the waiting indicator. Code 0 logs
    /// in with uid/up and opens the main menu. Code 19 starts registration. Other codes leave the
    /// current screen as it is.
    /// </summary>
    private void ProfileRestored(int errCode)  // general
    {
        // onLoginResponse -> it calls registerEmail -> save profile

        Debug.Log("On Profile Restore, code=" + errCode);
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestored;
        ServerConnection.ServerCommunication.IngnoreError(19, false);
        WaitingControl.Hide();
        if (errCode == 0)
        {
            ServerConnection.ServerCommunication.LogIn(uid, up);
            GuiManager.ShowFirstRunScreen(false);
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        }
        else if (errCode == 19)
        {

            CreateUser();
            
        }
        
        
    }

    public void resultSuccess(string id_name)
    {
        Debug.Log("login Success: " + id_name);
        // Splits into at most two parts: "123;Ann;X" gives uid "123" and un "Ann;X", while "123"
        // gives an empty name, which is then replaced by the localized "player".
        string[] str = id_name.Split(new char[] { ';' }, 2);
        uid = str[0];
        un = str.Length > 1 ? str[1] : string.Empty;

        Debug.Log("userId=" + uid);
        Debug.Log("userName=" + un);

        if (string.IsNullOrEmpty(un))
            un = Localization.Get("player");

        // An empty id starts no restore and leaves the screen unchanged.
        if (!string.IsNullOrEmpty(uid))
        {
            up = ProfileEncoder.EncodeTo64(uid.Reverse());
            WaitingControl.Show();
            ServerConnection.ServerCommunication.IngnoreError(19, true);
            SwitchUser(ProfileRestored, uid, up, string.Empty, true);
        }
    }

    public  void resultFailed(string error)
    {
        Debug.Log("login Failed: " + error);
        // Any login failure reported here closes the application.
        Application.Quit();
    }

    protected void OnDestroy()
    {
        GameContent.OnGameContentInitialized -= GameContent_OnGameContentInitialized;
    }
}
