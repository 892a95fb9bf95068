using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using Facebook;
using ExtensionMethods;
public class FacebookManager
{
    /// <summary>
    /// ID for localization of the message to friends
    /// </summary>
    private const string AppRequestMessageLocalizationKey = "fb_app_requst_message";
    /// <summary>
    /// ID for localization of the message to friends
    /// </summary>
    private const string AppRequestMessageTitleLocalizationKey = "fb_app_requst_message_title";
    /// <summary>
    /// Login scopes for login with permissions gathering
    /// </summary>
    private const string FacebookLoginScope = "email,publish_actions";
    /// <summary>
    ///  Graph API endpoints
    /// </summary>
    private const string FacebookGetEmail = "/me/email";
    private const string FacebookPostScores = "/me/scores";
    private const string FacebookGetRegistrationInfo = "/me?fields=email,name";
    private const string FacebookGetUserScores = "/app/scores?fields=score,user.limit(20)";
    /// <summary>
    /// Keys in registration info dictionary
    /// </summary>
    private const string FacebookEmailKey = "email";
    private const string FacebookNameKey = "name";

    /// <summary>
    /// Store the previous gamestate before paused
    /// </summary>
    static GameState previousGameState = GameState.Unknown;

    private static List<FacebookFrienditem> friends;
    private static Dictionary<string,int> cachedScores;
    private static Dictionary<string,int> cachedFriendScores;
    private static FacebookDelegate pendingCallback;
    private static FacebookDelegate pendingFriendsCallback;
    private static FacebookDelegate pendingScoresCallback;

    /// <summary>
    /// Events to automatically unsubscribe current comleting request.
    /// Unsubscribing from the event executing in event provide NLIB - "InvalidOperationException: Collection was modified". 
    /// We can unsubscribe event lazy (make automatic unsubscribe lits of events and unsubscribe all of them after event executing).
    /// </summary>
    static HashSet<Action<bool>> automaticUnsubscribeLoginEvents = new HashSet<Action<bool>>();
    public static string RequestPurchaseDataHandler = "https://graph.facebook.com/{0}?access_token="+ FacebookAccessToken;
    public static string FriendSelectorTitle = string.Empty;
    public static string FriendSelectorMessage = string.Empty;
    public static string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
    public static string FriendSelectorData = "{}";
    public static string FriendSelectorExcludeIds = string.Empty;
    public static string FriendSelectorMax = string.Empty;

    public static List<FacebookFrienditem> Friends
    {
        get { return friends; }
        set { friends = value; }
    }

    #region delegates for invocations
    public static event Action InitComplete;

    public static event Action<bool> LoginComplete;
    #endregion

    #region connection properties

    /// <summary>
    /// Is the API initialized.
    /// True if the FBinit is called.
    /// </summary>
    public static bool IsInitialized
    {
        get { return FB.IsInitialized; }
    }

    /// <summary>
    /// Is the current user logged in to Facebook.
    /// True if there is a credentials to make request to Facebook
    /// </summary>
    public static bool IsUserLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }
    /// <summary>
    /// Id of current user in Facebook
    /// </summary>
    public static string UserId
    {
        get { return FB.UserId; }
    }
    /// <summary>
    /// Get FB token for enable facebook work 
    /// </summary>
    public static string FacebookAccessToken
    {
        get
        {
            switch (FBSettings.AppId)
            {
                case "YOUR_FACEBOOK_APP_ID_1":
                    return "YOUR_FACEBOOK_APP_ID_1|YOUR_FACEBOOK_APP_SECRET_1";
                case "YOUR_FACEBOOK_APP_ID_2":
                    return "YOUR_FACEBOOK_APP_ID_2|YOUR_FACEBOOK_APP_SECRET_2";
                case "YOUR_FACEBOOK_APP_ID_3":
                    return "YOUR_FACEBOOK_APP_ID_3|YOUR_FACEBOOK_APP_SECRET_3";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Url for redirect to purchase page 
    /// </summary>
    /// <returns></returns>
    public static string UrlToFacebookPurchaseHtml
    {
        get
        {
            switch (FBSettings.AppId)
            {
                case "YOUR_FACEBOOK_APP_ID_1":
                    return "http://game.example/Game/opengraph/";
                case "YOUR_FACEBOOK_APP_ID_2":
                    return "http://game.example/GameTest/opengraph/";
                case "YOUR_FACEBOOK_APP_ID_3":
                    return "http://game.example/GameTest/opengraph/";
                default:
                    return string.Empty;
            }
        }
    }

    #endregion

    #region managing the connection

    /// <summary>
    /// Init the API
    /// </summary>
    public static void Init(Action onInitComplete = null)
    {
        // When the SDK is already initialized nothing runs: neither onInitComplete nor
        // InitComplete subscribers are invoked.
        if (!IsInitialized)
            FB.Init(() =>
            {
                // The per-call callback runs before the InitComplete event subscribers.
                if (onInitComplete != null)
                {
                    onInitComplete.Invoke();
                }
                if (InitComplete != null)
                {
                    InitComplete.Invoke();
                }
            });
    }

    public static void PublishInstall()
    {

        if (IsUserLoggedIn)
        {
            if (Profile.Current != null)
            {
                // The install is published only while the profile's PublishInstall flag is still
                // false.
                if (!Profile.Current.Socialization.PublishInstall)
                {
                    FB.PublishInstall(result =>
                    {
                        Debug.Log(result.Text);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Post score to facebook app
    /// </summary>
    public static void PostScores(uint score)
    {
        if (IsUserLoggedIn)
        {
            var postParams = new Dictionary<string, string>();
            // The uint score is sent as decimal text, so 262670 is posted as "262670".
            postParams["score"] = score.ToString();
            FB.API(FacebookPostScores, HttpMethod.POST, result =>
            {
            }, postParams);
        }
    }

    #endregion

    #region friends
    /// <summary>
    /// Show dialog to invita friends to the game
    /// </summary>
    public static void InviteFriends()
    {
        if (IsUserLoggedIn && Profile.Current != null)
        {
            // Every selector field is reset here, so values left by an earlier AppRequest caller
            // do not leak into the invite dialog.
            FriendSelectorMessage = Localization.Get(AppRequestMessageLocalizationKey);
            FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
            FriendSelectorExcludeIds = string.Empty;
            FriendSelectorMax = string.Empty;
            FriendSelectorData = "{}";
            FriendSelectorTitle = Localization.Get(AppRequestMessageTitleLocalizationKey);

            AppRequest(result =>
            {
                // Invitations are recorded only on success. The users list is null when the
                // response has no "to" array.
                if (string.IsNullOrEmpty(result.Error))
                {
                    List<string> users = FacebookUtils.GetAppRequestResponseUsers(result.Text);
                    Profile.Current.Socialization.SentInvitationToUsers(users);
                    //Moved invitation saving to Profile
                    Profile.Current.Save(true);
                }
            });

        }
    }

    /// <summary>
    /// Create new request to inivite friends use friend selecttor from Faceboock
    /// </summary>
    /// <param name="friendSelectorCallBack">Callback after user invite</param>
    public static void AppRequest(FacebookDelegate friendSelectorCallBack)
    {
        int? maxRecipients = null;
        string[] excludedIds = null;
        List<object> filters = null;

        // An empty string means no recipient limit. Non-numeric text is logged and skipped, which
        // leaves maxRecipients null.
        if (FriendSelectorMax != string.Empty)
        {
            try
            {
                maxRecipients = int.Parse(FriendSelectorMax);
            }
            catch (Exception e)
            {
                FbDebug.Log("AppRequest()" + e.Message);
            }
        }

        // The ids are comma-separated, so "1,2" becomes ["1","2"]. An empty string sends no
        // exclusions.
        excludedIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');


        // Filters must be a JSON array. A parse exception is rethrown as a plain Exception, and a
        // non-array value leaves filters null.
        if (!string.IsNullOrEmpty(FriendSelectorFilters))
        {
            try
            {
                filters = Json.Deserialize(FriendSelectorFilters) as List<object>;
            }

            catch
            {
                throw new Exception("JSON Parse error");
            }
        }

        FB.AppRequest(
            message: FriendSelectorMessage,
            filters: filters,
            excludeIds: excludedIds,
            maxRecipients: maxRecipients,
            data: FriendSelectorData,
            title: FriendSelectorTitle,
            callback: friendSelectorCallBack
        );
    }

    /// <summary>
    /// Sets the user data for a stored user if one is available, otherwise creates a new user
    /// </summary>
    public static void GetNewUserRegistrationInfo(Action<RegistrationInfo, string> InfoReceivedCallback)
    {
        // When the user is not logged in, InfoReceivedCallback is never invoked.
        if (IsUserLoggedIn)
        {
            //request additional fields
            FB.API(FacebookGetRegistrationInfo, HttpMethod.GET, result =>
            {
                // The callback always receives an info object. It is left unfilled on error, and
                // the error string is passed alongside it.
                RegistrationInfo info = new RegistrationInfo();
                //test if succeed
                if (string.IsNullOrEmpty(result.Error))
                {
                    Dictionary<string, object> fields =
                        Json.Deserialize(result.Text) as Dictionary<string, object>;
                    if (fields != null)
                    {
                        object objectID;

                        // A missing field leaves the matching property unset. A present value that
                        // is not a string makes the cast throw.
                        if (fields.TryGetValue(FacebookEmailKey, out objectID))
                        {
                            info.Email = (string)objectID;
                        }

                        if (fields.TryGetValue(FacebookNameKey, out objectID))
                        {
                            info.ProfileName = (string)objectID;
                        }
                    }
                }
                InfoReceivedCallback(info, result.Error);
            });
        }
    }


    #endregion


    #region login/logoff

    /// <summary>
    /// If not logged in ...
    /// Logs the user into Facebook and gathers permissions to send app request .
    /// Does not log out current Facebook user. User dropped on PostLogin.
    /// If there is no user currently logged into Facebook, its best practice to login into Facebook without read permissions to avoid confusion during the login
    /// in case the player chooses to play the game anonymously.
    /// Use the callback function to retrieve the result to the login operation and determine if the player has permitted the data required. 
    /// If it did not, you may want to run .gatherPermissions to gain said permissions. renew them.
    /// </summary>
    public static void Login(Action<bool> onLoginComplete = null, bool once = true)
    {
        if (IsInitialized)
        {
            if (onLoginComplete != null)
            {
                // Removing before adding keeps a handler from being subscribed twice when Login is
                // called repeatedly with the same delegate.
                LoginComplete -= onLoginComplete;
                LoginComplete += onLoginComplete;

                // Handlers marked once are removed after the next login result in OnFacebookLogin.
                if (once)
                    automaticUnsubscribeLoginEvents.Add(onLoginComplete);
            }

            FB.Login(FacebookLoginScope, OnFacebookLogin);
            // The avatar is set as soon as the login is started, before its result is known.
            if (Profile.Current != null)
                Profile.Current.Avatar = 1;
        }
    }

    /// <summary>
    /// Log off Faceboock
    /// </summary>
    public static void Logoff()
    {
        if (IsUserLoggedIn)
        {
            FB.Logout();
        }
    }

    /// <summary>
    /// Links the current Facebook user to the server account.
    /// If the user is not logged in to Facebook yet, logs in first and links after a successful login.
    /// </summary>
    public static void Link()
    {
        if (IsInitialized)
        {
            if (!IsUserLoggedIn)
            {
                // login FB if needed
                LoginComplete -= OnLoginCompleteWhileLinking;
                LoginComplete += OnLoginCompleteWhileLinking;
                // After a successful login, OnLoginCompleteWhileLinking calls Link again, which
                // then takes the server-linking branch.
                Login(null);
            }
            else
            {

                ServerConnection.ServerCommunication.LinkFacebook(UserId);
            }
        }
    }

    #endregion

    #region aux

    /// <summary>
    /// Return is FB error code mean that user must relogin to give permissions
    /// http://developers.facebook.com/docs/reference/api/errors/
    /// </summary>
    public static bool IsFacebookErrorCode(int errorCode)
    {
        //30 - invalid or expired sesssion key
        //35 - invalid email address
        return (errorCode >= 30 && errorCode <= 35);
    }

    /// <summary>
    /// Get fake e-mail for login / register
    /// </summary>
    public static string GetAutoEmail(string id = null)
    {
        // Only null falls back to the current UserId. An empty string is used as given.
        if (id == null)
        {
            return UserId.Reverse() + "@fb.com";
        }
        return id.Reverse() + "@fb.com";
    }

    /// <summary>
    /// Get password for login / register
    /// </summary>
    public static string GetAutoPassword(string id = null)
    {
        // The password is the id itself, with the same null fallback as GetAutoEmail.
        if (id == null)
        {
            return UserId;
        }
        return id;
    }

    #endregion

    #region score and user data loading

    /// <summary>
    /// Load name and score for all friends and top 20 of the app users
    /// </summary>
    /// <param name="callback">callback if success to accept array FacebookScore</param>
    public static void GetUsersScores(Action<List<FacebookScore>> callback = null)
    {
        if (IsUserLoggedIn)
        {
            FB.API(FacebookGetUserScores, HttpMethod.GET, result =>
            {
                // The request is still sent when callback is null, but its result is discarded.
                if (callback != null)
                {
                    List<FacebookScore> resultList = new List<FacebookScore>();

                    // On error the callback receives an empty list, never null.
                    if (string.IsNullOrEmpty(result.Error))
                    {
                        var json = FacebookUtils.DeserializeScores(result.Text);
                        foreach (Dictionary<string, object> scoreData in json)
                        {
                            int score = -1;
                            string userId = string.Empty;
                            string userName = string.Empty;
                            // JSON numbers wider than int make Convert.ToInt32 throw
                            // OverflowException.
                            score = Convert.ToInt32(scoreData["score"]);
                            // The indexer throws if an entry lacks "score" or "user".
                            var userData = (Dictionary<string, object>)scoreData["user"];
                            if (userData != null)
                            {
                                // Each user object must carry "id" and "name". The indexer throws
                                // when either is missing.
                                userId = userData["id"] as string;
                                userName = userData[FacebookNameKey] as string;
                            }
                            resultList.Add(new FacebookScore(userId, userName, score));
                        }
                    }
                    callback(resultList);
                }
            });
        }
    }

    /// <summary>
    /// Get picture as texture from FB
    /// </summary>
    public static void GetUserPicture(string userId, FacebookDelegate callback)
    {
        if (IsInitialized)
        {
            // This needs only initialization, not a login. The size is fixed at 128x128.
            FB.API(FacebookUtils.GetPictureURL(userId, 128, 128), HttpMethod.GET, callback);
        }
    }

    /// <summary>
    /// Get current user facebook avatar for set game avatar
    /// </summary>
    public static void GetUserFBAvatar(FacebookDelegate callback, int width = 128, int height = 128)
    {
        // Unlike GetUserPicture, this requires a logged-in user.
        if (IsUserLoggedIn)
        {
            FB.API(FacebookUtils.GetPictureURL(FB.UserId, width, height), HttpMethod.GET, callback);
        }
    }

    #endregion

    #region share achievement and share purchase


    /// <summary>
    /// Share achivement on friend wall
    /// </summary>
    /// <param name="achiv">Achivement which was received</param>
    public static void ShareAchivement(Achievement achiv)
    {
        string toId = UserId;  //user id or group/app ID
        string link = string.Empty; // share link
        string linkName = "Достижение получено"; //share name
        // A null achievement or empty localized text falls back to the fixed placeholder strings.
        string linkCaption = achiv != null && !string.IsNullOrEmpty(achiv.LocalizedName) ? achiv.LocalizedName : "Нет названия"; // share title
        string linkDescription = achiv != null && !string.IsNullOrEmpty(achiv.LocalizedDescription) ? achiv.LocalizedDescription : "Нет описания"; // share description
        // The file name comes from the unlocalized Description. A null achievement leaves the name
        // as just ".png".
        string picture = "http://pictures.example/achievement/" + (achiv != null ? achiv.Description : string.Empty) +".png";
        string mediaSource = string.Empty;
        string actionName = string.Empty;
        string actionLink = string.Empty;
        string reference = string.Empty;
        Dictionary<string, string[]> tags = new Dictionary<string, string[]>();

        FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, tags, FeedCallback);
    }

    /// <summary>
    /// Initiate product purchase
    /// </summary>
    /// <param name="productIdentifier">Product identifier </param>
    /// <param name="callback">Callback after purchase </param>
    public static void PurchaseProduct(string productIdentifier, FacebookDelegate callback)
    {

    }



    #endregion

    #region private

    /// <summary>
    /// Is share on friend wall success 
    /// </summary>
    /// <param name="result">Result</param>
    private static void FeedCallback(FBResult result)
    {
        if (result.Error != null)
        {
            FbDebug.Error(result.Error);
            return;
        }
    }

    public static void FindFriends()
    {
        if (IsInitialized)
        {

            FB.API("/me?fields=id,name,friends.fields(id,name,score)", HttpMethod.GET, GetFriendCallBack);
        }
    }

    public static void FindFriends2(FacebookDelegate friendCallback)
    {
        if (IsInitialized)
        {
            // Unlike FindFriends, this also requests the user's own score and hands the raw result
            // to the caller.
            FB.API("/me?fields=id,name,score,friends.fields(id,name,score)", HttpMethod.GET, friendCallback);
        }
    }

    private static void GetFriendCallBack(FBResult res)
    {
        if (res.Error != null)
        {
            FbDebug.Error(res.Error);
            //если были ошибки при запросе, скорее всего - нет разрешения, повторить запрос
            FB.API("/me?fields=id,name,friends.fields(id,name,score)", HttpMethod.GET, retry =>
            {
                if (retry.Error != null)
                    FbDebug.Error(retry.Error);
            });
            return;
        }

    }
    /// <summary>
    /// Has been login to FB completed
    /// </summary>
    private static void OnFacebookLogin(FBResult result)
    {
        if (LoginComplete != null)
        {
            LoginComplete(IsUserLoggedIn);
            // Handlers are removed only after the invocation completes, so each once-handler sees
            // exactly one login result.
            foreach (var loginEvent in automaticUnsubscribeLoginEvents)
            {
                LoginComplete -= loginEvent;
            }
        }
    }

    /// <summary>
    /// Requires Profile.Current to be set whenever a texture arrives.
    /// </summary>
    private static void GetUserFBAvatarCallback(FBResult res)
    {
        if (res.Error != null)
        {
            FbDebug.Error(res.Error);
            return;
        }
        if (res.Texture != null)
        {
            Profile.Current.FBAvatar = res.Texture;
        }
    }


    #region PhotonPublishInstall

    private static void OnPublishInstall(FBResult result)
    {
        // The install is marked as published only when the request succeeded.
        if (string.IsNullOrEmpty(result.Error))
        {
            if (Profile.Current != null)
            {
                Profile.Current.Socialization.UserPublishedInstall();
            }
        }
    }
    #endregion

    private static void PauseGame()
    {
        // The state must be captured before switching. Otherwise the stored state would already be
        // ActivePause.
        previousGameState = GameStateManager.CurrentState;
        GameStateManager.ChangeGameState(GameState.ActivePause);
    }

    private static void ResumeGame()
    {
        // If PauseGame never ran, this switches to GameState.Unknown.
        GameStateManager.ChangeGameState(previousGameState);
    }

    private static void OnLoginCompleteWhileLinking(bool obj)
    {
        // Unsubscribing first means a failed login does not leave this handler attached. The
        // re-entry into Link also cannot add it twice.
        LoginComplete -= OnLoginCompleteWhileLinking;
        if (obj)
        {
            Link();
        }
    }



    #endregion


}
