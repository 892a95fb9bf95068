/*
 * Drives the friend-center screen: it subscribes to the static DefenceGameCenterManager events,
 * asks the manager for users, friends, requests and chat, and rebuilds NGUI grids of row prefabs
 * when a result event arrives. Start calls Init, which registers the handlers, opens the messages
 * panel and calls InitUser. A successful user initialization loads friends, and their rows report
 * clicks back through OnFriendSelect. CurrentMode decides which panel is shown and how a friend
 * click is handled, while CurrentActiveFriend and selectedGame together gate the start-game
 * button. Chat messages shown while the screen lives are collected and marked delivered in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCenterUtils.Models;
using Plugins.GameCenter.Web;
using UnityEngine;

public class GameCenterGUI : UnityBehaviour
{
    #region Public Fields

    public UILabel HeaderLabel;
    public UILabel NewUserName;
    public UIGrid FriendsGrid;
    public DraggablePanel FriendPanel;
    public GameObject FindingUserPrefab;
    public UIGrid FindUsersGrid;
    public UILabel FindInputLabel;
    public DraggablePanel SearchPanel;
    public GameObject FriendRequestPrefab;
    public UIGrid FriendRequestGrid;
    public DraggablePanel FriendRequestPanel;
    public UILabel OutputMessageLabel;
    public DraggablePanel MessagesPanel;
    public UILabel InputMessageLabel;
    public GameObject SelectNetGamePrefab;
    public UIGrid GamesGrid;
    public GameObject StartNetGameButton;

    public GameObject Messages;
    public GameObject FindUser;
    public GameObject FriendRequest;
    public GameObject Game;
    public GameObject CreateUserGO;
    public GameObject FriendPrefab;
    #endregion
    #region "Private Fields"

    private GameCenterUtils.Models.User CurrentUser;
    private List<GameCenterFriend> friends;
    private List<GameCenterFriend> foundUsers;
    private List<GameCenterFriendRequest> friendRequests;
    private List<GameCenterSelectNetGame> games;
    private string RoomName = string.Empty;
    /// <summary>
    /// Set by the Select...Panel methods; OnFriendSelect acts only in the Messages and Game modes,
    /// and OnGameSelect only in Game.
    /// </summary>
    private GameCenterMode CurrentMode;
    /// <summary>
    /// The chosen friend row, or null; clicking the same row again clears it. Chat loading, sending
    /// and network game start all read its UserData.
    /// </summary>
    private GameCenterFriend CurrentActiveFriend;
    /// <summary>
    /// The chosen stage row, or null; SetGamesInfos resets it each time it rebuilds the list.
    /// </summary>
    private GameCenterSelectNetGame selectedGame;
    private bool IsInviteShowing;
    /// <summary>
    /// True from the start of InitUser until a successful server reply, so SetFriendsData won't
    /// start a second initialization in the meantime; after a failed reply it stays true.
    /// </summary>
    private bool isUserInitializing;
    private List<Message> UserMessages;
    private List<Message> UserCommands;
    /// <summary>
    /// Every chat message shown on this screen, each added once; handed to MarkMessagesAsDelivered
    /// in OnDestroy.
    /// </summary>
    private List<Message> MessagesToClear;
    #endregion

    #region "Public methods"

    public void Init()
    {
        DefenceGameCenterManager.Init();
        // Removing a handler before adding it keeps exactly one subscription even when Init runs
        // more than once; removing a handler that was never added does nothing.
        DefenceGameCenterManager.OnUsersFound -= OnUsersFound;
        DefenceGameCenterManager.OnUsersFound += OnUsersFound;
        DefenceGameCenterManager.OnNewFriendRequestReceived -= OnFriendRequestLoaded;
        DefenceGameCenterManager.OnNewFriendRequestReceived += OnFriendRequestLoaded;
        DefenceGameCenterManager.OnMessageSend -= OnMessageSend;
        DefenceGameCenterManager.OnMessageSend += OnMessageSend;
        DefenceGameCenterManager.OnUserCreated -= OnUserCreated;
        DefenceGameCenterManager.OnUserCreated += OnUserCreated;
        DefenceGameCenterManager.OnChatMessagesLoaded -= OnChatMessagesLoaded;
        DefenceGameCenterManager.OnChatMessagesLoaded += OnChatMessagesLoaded;
        DefenceGameCenterManager.OnFriendsLoaded -= OnFriendsLoaded;
        DefenceGameCenterManager.OnFriendsLoaded += OnFriendsLoaded;
        DefenceGameCenterManager.OnErrorRecieved -= OnErrorReceived;
        DefenceGameCenterManager.OnErrorRecieved += OnErrorReceived;

        // Runs before the lists below exist; it uses none of them, and with no friend selected it
        // requests no chat.
        SelectMainPanel();
        foundUsers = new List<GameCenterFriend>();
        friends = new List<GameCenterFriend>();
        friendRequests = new List<GameCenterFriendRequest>();
        UserMessages = new List<Message>();
        UserCommands = new List<Message>();
        MessagesToClear = new List<Message>();
        games = new List<GameCenterSelectNetGame>();
        // The spinner stays up until a manager event handler or the InitUser callback hides it.
        WaitingControl.Show();
        DefenceGameCenterManager.Init();
        if (HeaderLabel != null)
        {
            HeaderLabel.text = Localization.Get("friend_center") + " (" + Profile.Current.GameCenterProfileName + ")";
        }
        InitUser();
    }

    private void OnErrorReceived(string error)
    {
        WaitingControl.Hide();
    }

    private void OnUserInitialised()
    {
        WaitingControl.Hide();
    }

    private void OnUsersFound(int count)
    {
        WaitingControl.Hide();
        if (count > 0)
        {
            ClearFoundUsers();
            // Rows are built from the manager's FoundedUsers list, not from count; each becomes a
            // User-type row with zeros for the numeric arguments.
            foreach (var user in DefenceGameCenterManager.FoundedUsers)
            {
                if (FindUsersGrid != null)
                {
                    var friend = InstantiateAttach<GameCenterFriend>(FindUsersGrid.transform, FindingUserPrefab, Vector3.zero, Quaternion.identity, false);
                    friend.SetFriendData(user.Name, 0, user.IsOnline, user, UserType.User, 0);
                    foundUsers.Add(friend);
                    // Pointing the drag target at the grid makes dragging any row move the whole
                    // list.
                    if (friend.GetComponent<UIDragObject>() != null)
                    {
                        friend.GetComponent<UIDragObject>().target = FindUsersGrid.transform;
                    }
                }
            }
            if (FindUsersGrid != null && SearchPanel != null)
            {
                // Layout runs once, after all rows exist.
                FindUsersGrid.Reposition();
                SearchPanel.SetNeedReinit();
            }
        }
    }

    /// <summary>
    /// Unlike OnUsersFound, the current request rows are always cleared, so a count of zero leaves an empty list.
    /// </summary>
    private void OnFriendRequestLoaded(int count)
    {
        WaitingControl.Hide();
        ClearFriendRequests();
        if (count > 0)
        {
            foreach (var user in DefenceGameCenterManager.FriendRequests)
            {
                if (FriendRequestGrid != null)
                {
                    var friend = InstantiateAttach<GameCenterFriendRequest>(FriendRequestGrid.transform, FriendRequestPrefab, Vector3.zero, Quaternion.identity, false);
                    friend.SetFriendData(user.Name, 0, user.IsOnline, user, CurrentUser);
                    // Each request row calls SelectFriendRequests after an accept or deny, which
                    // asks the manager to load the requests again; CurrentUser is null here if
                    // InitUser has not yet succeeded.
                    friend.OnRequestAcceptOrDeny -= SelectFriendRequests;
                    friend.OnRequestAcceptOrDeny += SelectFriendRequests;
                    friendRequests.Add(friend);
                    if (friend.GetComponent<UIDragObject>() != null)
                    {
                        friend.GetComponent<UIDragObject>().target = FriendRequestGrid.transform;
                    }
                }
            }
            if (FriendRequestGrid != null && FriendRequestPanel != null)
            {
                FriendRequestGrid.Reposition();
                FriendRequestPanel.SetNeedReinit();
            }
        }
    }

    private void OnMessageSend()
    {
        WaitingControl.Hide();
        // The input is cleared and the open conversation is requested again, so the sent text can
        // be shown through OnChatMessagesLoaded.
        InputMessageLabel.text = string.Empty;
        SetMessagesForCurrentFriend();
    }

    private void OnUserCreated()
    {
        WaitingControl.Hide();
        // InitUser now finds the profile name saved by CreateNewUser and initializes that user.
        InitUser();
    }

    private void OnChatMessagesLoaded()
    {
        WaitingControl.Hide();
        if (CurrentActiveFriend != null)
        {
            // The label is rebuilt from scratch on each load: a header line, then one line per
            // message in ascending Id order.
            OutputMessageLabel.text = Localization.Get("chat_with_user") + " " + CurrentActiveFriend.UserData.Name + ": " + System.Environment.NewLine;
            foreach (var messageModel in DefenceGameCenterManager.ChatMessages.OrderBy(x => x.Id))
            {
                // Every loaded message is recorded, including ones that match neither side of this
                // conversation.
                if (MessagesToClear != null && !MessagesToClear.Contains(messageModel))
                {
                    MessagesToClear.Add(messageModel);
                }
                // With a friend of Id 7, a message sent by 7 is shown under the friend's name and
                // one addressed to 7 under CurrentUser's name; a message matching neither is not
                // shown.
                if (messageModel.SentUserId == CurrentActiveFriend.UserData.Id)
                {
                    OutputMessageLabel.text += string.Format("{0}: {1}", CurrentActiveFriend.UserData.Name, messageModel.Text);
                    OutputMessageLabel.text += System.Environment.NewLine;
                }
                else if (messageModel.ToUserId == CurrentActiveFriend.UserData.Id)
                {
                    OutputMessageLabel.text += string.Format("{0}: {1}", CurrentUser.Name, messageModel.Text);
                    OutputMessageLabel.text += System.Environment.NewLine;
                }
            }
        }
    }

    private void OnFriendsLoaded(bool need_update)
    {
        // With need_update false no rows are touched and only the spinner is hidden.
        if (need_update)
        {
            ClearFriends();
        }
        WaitingControl.Hide();
        foreach (var user in DefenceGameCenterManager.Friends)
        {
            if (need_update && FriendsGrid != null)
            {
                var friend = InstantiateAttach<GameCenterFriend>(FriendsGrid.transform, FriendPrefab, Vector3.zero, Quaternion.identity, false);
                // The last argument is how many of the manager's UserMessages were sent by this
                // user.
                friend.SetFriendData(user.Name, 0, user.IsOnline, user, UserType.Friend, DefenceGameCenterManager.UserMessages.Count(x => x.SentUserId == user.Id));
                friends.Add(friend);
                // A friend click comes back through OnFriendSelect.
                friend.OnActive -= OnFriendSelect;
                friend.OnActive += OnFriendSelect;
                if (friend.GetComponent<UIDragObject>() != null)
                {
                    friend.GetComponent<UIDragObject>().target = FriendsGrid.transform;
                }
            }
        }
        if (need_update)
        {
            FriendPanel.SetNeedReinit();
            FriendsGrid.Reposition();
        }
    }

    public void CreateNewUser()
    {
        // The name is saved before CreateUser because InitUser, reached through OnUserCreated,
        // reads it from the profile.
        Profile.Current.GameCenterProfileName = NewUserName.text;
        Profile.Current.Save(true);
        Active(CreateUserGO, false, true);
        CreateUser();
    }

    public void SendFriendRequest()
    {
        // One request for each search row the player marked active; none if no row is active.
        foreach (var gameCenterFriend in foundUsers.FindAll(x => x.IsActive))
        {
            DefenceGameCenterManager.SendFriendRequest(gameCenterFriend.UserData.Id);
        }
    }

    public void FindUsers()
    {
        WaitingControl.Show();
        DefenceGameCenterManager.FindUsers(FindInputLabel.text);
    }

    /// <summary>
    /// Also the callback of every request row, so accepting or denying one reloads the whole list.
    /// </summary>
    public void SelectFriendRequests()
    {
        CurrentMode = GameCenterMode.FriendRequests;
        Active(FindUser, false, true);
        Active(Messages, false, true);
        Active(FriendRequest, true, true);
        Active(Game, false, true);
        WaitingControl.Show();
        DefenceGameCenterManager.LoadFriendRequest();
    }

    /// <summary>
    /// Each panel method shows exactly one of the four panels; this one also hides the create-user
    /// panel and resets the chat label.
    /// </summary>
    public void SelectMainPanel()
    {
        Active(CreateUserGO, false, true);
        CurrentMode = GameCenterMode.Messages;
        Active(FindUser, false, true);
        Active(FriendRequest, false, true);
        Active(Messages, true, true);
        Active(Game, false, true);
        SetMessagesForCurrentFriend();
        OutputMessageLabel.text = Localization.Get("chat");
    }

    public void SelectFindUserPanel()
    {
        CurrentMode = GameCenterMode.FindFriends;
        Active(FindUser, true, true);
        Active(FriendRequest, false, true);
        Active(Messages, false, true);
        Active(Game, false, true);
    }

    public void SelectGamePanel()
    {
        CurrentMode = GameCenterMode.Game;
        Active(FindUser, false, true);
        Active(FriendRequest, false, true);
        Active(Messages, false, true);
        Active(Game, true, true);
        // A Photon connection is started only when not connected and a NetworkManager exists.
        if (PhotonNetwork.connected == false && NetworkManager.Instance != null)
        {
            NetworkManager.Instance.ConnectToPhotonServer();
        }
        // The previous stage rows are cleared and a new list is built each time this panel opens.
        SetGamesInfos();
        // SetGamesInfos has just set selectedGame to null, so this takes the disabled branch until
        // a stage is clicked.
        if (CurrentActiveFriend != null && selectedGame != null)
        {
            if (StartNetGameButton.GetComponent<BoxCollider>() != null)
            {
                StartNetGameButton.GetComponent<BoxCollider>().enabled = true;
            }
            if (StartNetGameButton.GetComponent<UISprite>() != null)
            {
                StartNetGameButton.GetComponent<UISprite>().color = Color.white;
            }
        }
        else
        {
            if (StartNetGameButton.GetComponent<BoxCollider>() != null)
            {
                StartNetGameButton.GetComponent<BoxCollider>().enabled = false;
            }
            if (StartNetGameButton.GetComponent<UISprite>() != null)
            {
                StartNetGameButton.GetComponent<UISprite>().color = Color.grey;
            }
        }
    }

    public void AcceptAllFriendRequests()
    {
        DefenceGameCenterManager.AcceptAllFriendRequest();
    }

    public void TestTestTest()
    {
        if (CurrentActiveFriend == null)
        {
            GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("select_to_chat"), new[] { Localization.Get("OK") }, new Action[1], null);
            return;
        }
        DefenceGameCenterManager.SendMessage(CurrentActiveFriend.UserData.Id, InputMessageLabel.text);
    }

    public void SendMessage()
    {
        // Without a selected friend an alert with a single OK button is shown; its one action slot
        // is empty, so OK runs nothing.
        if (CurrentActiveFriend == null)
        {
            GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("select_to_chat"), new[] { Localization.Get("OK") }, new Action[1], null);
            return;
        }
        DefenceGameCenterManager.SendMessage(CurrentActiveFriend.UserData.Id, InputMessageLabel.text);
    }

    public void DenyAllFriendRequests()
    {
        DefenceGameCenterManager.DenyAllFriendRequest();
    }

    public void OnNetworkGameStart()
    {
        if (selectedGame != null && CurrentActiveFriend != null)
        {
            // Runs only with both a friend and a stage; the stage's startWave is set to zero
            // before MissionManager loads it.
            DefenceGameCenterManager.StartNetworkGame(CurrentUser, CurrentActiveFriend.UserData);
            selectedGame.StageInfo.startWave = 0;
            MissionManager.LoadStage(selectedGame.StageInfo);
        }
    }

    public void CancelCreatingUser()
    {
        Active(CreateUserGO, false, true);
        // Hides the creation panel and returns to the previous screen through the GUI history.
        GuiManager.HistoryBack();
    }

    #endregion

    #region "Private methods"

    private void CreateUser()
    {
        DefenceGameCenterManager.CreateUser();
    }

    /// <summary>
    /// The previous row is always deactivated first; then clicking the same friend (matched by
    /// UserData.Id) clears the selection and clicking another selects it. In Messages mode a
    /// loading text is shown and the chosen friend's chat is requested, while deselecting leaves
    /// the plain chat text. In the other two modes the selection is unchanged, but the start button
    /// is still recomputed.
    /// </summary>
    private void OnFriendSelect(GameCenterFriend friend)
    {
        if (CurrentMode == GameCenterMode.Messages)
        {
            if (OutputMessageLabel != null)
            {
                OutputMessageLabel.text = Localization.Get("chat");
            }
            if (CurrentActiveFriend != null)
            {
                CurrentActiveFriend.Deactive();
            }
            if (CurrentActiveFriend != null && CurrentActiveFriend.UserData.Id == friend.UserData.Id)
            {
                CurrentActiveFriend = null;
            }
            else
            {
                CurrentActiveFriend = friend;
                if (OutputMessageLabel != null)
                {
                    OutputMessageLabel.text = Localization.Get("chat_loading");
                }
            }
            SetMessagesForCurrentFriend();
        }
        else if (CurrentMode == GameCenterMode.Game)
        {
            if (CurrentActiveFriend != null)
            {
                CurrentActiveFriend.Deactive();
            }
            if (CurrentActiveFriend != null && CurrentActiveFriend.UserData.Id == friend.UserData.Id)
            {
                CurrentActiveFriend = null;
            }
            else
            {
                CurrentActiveFriend = friend;
            }
        }
        // The start button is white with its collider on only when both a friend and a stage are
        // chosen; otherwise it is grey and its collider is off.
        if (CurrentActiveFriend != null && selectedGame != null)
        {
            if (StartNetGameButton.GetComponent<BoxCollider>() != null)
            {
                StartNetGameButton.GetComponent<BoxCollider>().enabled = true;
            }
            if (StartNetGameButton.GetComponent<UISprite>() != null)
            {
                StartNetGameButton.GetComponent<UISprite>().color = Color.white;
            }
        }
        else
        {
            if (StartNetGameButton.GetComponent<BoxCollider>() != null)
            {
                StartNetGameButton.GetComponent<BoxCollider>().enabled = false;
            }
            if (StartNetGameButton.GetComponent<UISprite>() != null)
            {
                StartNetGameButton.GetComponent<UISprite>().color = Color.grey;
            }
        }
    }

    private void OnGameSelect(GameCenterSelectNetGame game)
    {
        if (CurrentMode == GameCenterMode.Game)
        {
            if (selectedGame != null)
            {
                selectedGame.Deactive();
            }
            // Stages are matched by stageName: picking stage A and then A again leaves none
            // chosen; picking A and then B leaves B.
            if (selectedGame != null && selectedGame.StageInfo.stageName == game.StageInfo.stageName)
            {
                selectedGame = null;
            }
            else
            {
                selectedGame = game;
            }
            // Same start-button rule as in OnFriendSelect.
            if (CurrentActiveFriend != null && selectedGame != null)
            {
                if (StartNetGameButton.GetComponent<BoxCollider>() != null)
                {
                    StartNetGameButton.GetComponent<BoxCollider>().enabled = true;
                }
                if (StartNetGameButton.GetComponent<UISprite>() != null)
                {
                    StartNetGameButton.GetComponent<UISprite>().color = Color.white;
                }
            }
            else
            {
                if (StartNetGameButton.GetComponent<BoxCollider>() != null)
                {
                    StartNetGameButton.GetComponent<BoxCollider>().enabled = false;
                }
                if (StartNetGameButton.GetComponent<UISprite>() != null)
                {
                    StartNetGameButton.GetComponent<UISprite>().color = Color.grey;
                }
            }
        }
    }

    private void SetMessagesForCurrentFriend()
    {
        if (CurrentActiveFriend != null)
        {
            // Does nothing with no friend chosen; the result arrives through OnChatMessagesLoaded.
            DefenceGameCenterManager.LoadMessagesForUser(CurrentActiveFriend.UserData.Id);
        }
    }

    private void ClearFoundUsers()
    {
        if (foundUsers != null)
        {
            foundUsers.Clear();
        }
        if (FindUsersGrid != null)
        {
            // The grid returns to local zero so a list scrolled earlier starts from its origin.
            FindUsersGrid.transform.localPosition = Vector3.zero;
            // Unity carries out Destroy after the current frame, so childCount stays fixed while
            // this loop runs and each index is visited.
            for (var i = 0; i < FindUsersGrid.transform.childCount; i++)
            {
                Destroy(FindUsersGrid.GetChild(i).gameObject);
            }
        }
    }

    private void ClearFriends()
    {
        if (friends != null)
        {
            friends.Clear();
        }
        if (FriendsGrid != null)
        {
            FriendsGrid.transform.localPosition = Vector3.zero;
            // Same clearing as ClearFoundUsers, for the friend rows.
            for (var i = 0; i < FriendsGrid.transform.childCount; i++)
            {
                Destroy(FriendsGrid.GetChild(i).gameObject);
            }
        }
    }

    private void ClearFriendRequests()
    {
        if (friendRequests != null)
        {
            friendRequests.Clear();
        }
        if (FriendRequestGrid != null)
        {
            FriendRequestGrid.transform.localPosition = Vector3.zero;
            // Same clearing as ClearFoundUsers, for the request rows.
            for (var i = 0; i < FriendRequestGrid.transform.childCount; i++)
            {
                Destroy(FriendRequestGrid.GetChild(i).gameObject);
            }
        }
    }

    private void ClearGames()
    {
        if (games != null)
        {
            games.Clear();
        }
        if (GamesGrid != null)
        {
            GamesGrid.transform.localPosition = Vector3.zero;
            // Same clearing as ClearFoundUsers, for the stage rows.
            for (var i = 0; i < GamesGrid.transform.childCount; i++)
            {
                Destroy(GamesGrid.GetChild(i).gameObject);
            }
        }
    }

    private void InitUser()
    {
        isUserInitializing = true;
        // An empty profile name means no server user yet: the creation panel is shown and no
        // request is sent.
        if (string.IsNullOrEmpty(Profile.Current.GameCenterProfileName))
        {
            Active(CreateUserGO, true, true);
            WaitingControl.Hide();
        }
        else
        {
            Plugins.GameCenter.GameCenterRequests.InitializeUser(Profile.Current.GameCenterProfileName, string.Empty, (sender, result) =>
            {
                var model = GameCenterUtils.Models.User.Parse(result);
                // On success the parsed user is stored here and in the manager, the flag is
                // cleared and friends are loaded.
                if (model.HasError == false)
                {
                    CurrentUser = model;
                    DefenceGameCenterManager.CurrentUser = model;
                    WaitingControl.Hide();
                    isUserInitializing = false;
                    SetFriendsData();
                }
                else
                {
                    WaitingControl.Hide();
                    // On failure the player is offered CreateUser; Cancel runs nothing and leaves
                    // isUserInitializing set.
                    GuiManager.ShowAlert(string.Empty, Localization.Get("create_new_user"), new[] { Localization.Get("OK"), Localization.Get("Cancel") }, new Action[] { CreateUser, null }, null);
                }
            }, string.Empty, string.Empty, 0, "DefenceEffect");
        }
    }

    private void SetFriendsData()
    {
        // Without a user, a new initialization starts only if none is pending; friends are then
        // loaded from the InitUser callback instead of here.
        if (CurrentUser == null)
        {
            if (!isUserInitializing)
            {
                InitUser();
            }
            return;
        }
        DefenceGameCenterManager.LoadFriends();
    }

    private void SetGamesInfos()
    {
        // Old rows are destroyed and the selection dropped, so selectedGame never refers to a
        // destroyed row.
        ClearGames();
        selectedGame = null;
        games = new List<GameCenterSelectNetGame>();
        // One selectable row per survival stage of the mission at index 2 of AllMissions.
        foreach (var selectNetGame in MissionManager.AllMissions[2].SurvivalStages)
        {
            var game = InstantiateAttach<GameCenterSelectNetGame>(GamesGrid.transform, SelectNetGamePrefab, Vector3.zero, Quaternion.identity, false);
            game.SetInfo(selectNetGame);
            game.OnGameSelect -= OnGameSelect;
            game.OnGameSelect += OnGameSelect;
            games.Add(game);
        }
        GamesGrid.Reposition();
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        // Rewritten every frame, so a name saved by CreateNewUser shows without reopening the
        // screen.
        if (HeaderLabel != null)
        {
            HeaderLabel.text = Localization.Get("friend_center") + " (" + Profile.Current.GameCenterProfileName + ")";
        }
    }

    private void OnDestroy()
    {
        // The manager's events are static and outlive this object, so every handler added in Init
        // is removed here.
        DefenceGameCenterManager.OnUsersFound -= OnUsersFound;
        DefenceGameCenterManager.OnNewFriendRequestReceived -= OnFriendRequestLoaded;
        DefenceGameCenterManager.OnMessageSend -= OnMessageSend;
        DefenceGameCenterManager.OnUserCreated -= OnUserCreated;
        DefenceGameCenterManager.OnChatMessagesLoaded -= OnChatMessagesLoaded;
        DefenceGameCenterManager.OnFriendsLoaded -= OnFriendsLoaded;
        DefenceGameCenterManager.OnErrorRecieved -= OnErrorReceived;
        // All messages shown during this screen's lifetime are reported in one call.
        DefenceGameCenterManager.MarkMessagesAsDelivered(MessagesToClear);
    }
    #endregion
}
