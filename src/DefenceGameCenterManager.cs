/*
 * Keeps a social layer for the game in static state. It signs the player in to a web game-center
 * service, polls friends, friend requests and messages, and turns game invites into joinable
 * network rooms. Init builds empty lists and calls InitUser; once InitUser sets CurrentUser,
 * Update, when called repeatedly, refreshes each list every five seconds. Load replies are parsed
 * and either stored with an event or passed to OnErrorRecieved. Invites travel as messages whose
 * text is a room name: OnNetworkGameCreated sends one, LoadMessages collects it, and
 * OnNewNetworkInvitesReceived offers JoinNetworkGame.
 */
using GameCenterUtils.Models;
using Plugins.GameCenter;
using Plugins.GameCenter.Web;
using ServerConnection.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefenceGameCenterManager
{
    /// <summary>
    /// Despite the names, these three hold the Time.time at which each check last ran; they start
    /// at 0, so the first checks fire once game time passes the five-second intervals.
    /// </summary>
    private static float TimeToNextFriendsCheck;
    private static float TimeToNextMessagesCheck;
    private static float TimeToNextFriendRequestCheck;

    public static string NetworkRoomName = string.Empty;
    /// <summary>
    /// Counts how many of the two GetMessages replies started by LoadMessagesForUser have arrived;
    /// see MessageLoading.
    /// </summary>
    private static DefenceGameCenterManager.MessagesLoadingState MessagesState = DefenceGameCenterManager.MessagesLoadingState.NotLoaded;
    private static float TimeToCheckFriends = 5f;
    private static float TimeToCheckMessages = 5f;
    private static float TimeToCheckFriendRequests = 5f;
    /// <summary>
    /// Set while an invite alert is on screen, so repeated invite events from polling do not stack
    /// alerts; CancelAllGameInvites clears it.
    /// </summary>
    private static bool IsInviteShowing = false;
    /// <summary>
    /// Room name taken from the text of the invite being shown, read later by JoinNetworkGame.
    /// </summary>
    private static string RoomName = string.Empty;
    /// <summary>
    /// True while a sign-in attempt is unresolved; Update sends a new InitializeUser only while it
    /// is false.
    /// </summary>
    private static bool IsUserRequestPending = false;

    public static event Action OnUserInitialised;
    public static event Action<string> OnErrorRecieved;
    public static event Action<bool> OnFriendsLoaded;
    public static event Action<int> OnNewMessagesReceived;
    public static event Action OnNewInvitesReceived;
    public static event Action<int> OnNewFriendRequestReceived;
    public static event Action<int> OnUsersFound;
    public static event Action OnMessageSend;
    public static event Action OnUserCreated;
    public static event Action OnMessagesLoaded;
    public static event Action OnChatMessagesLoaded;
    public static event Action OnNetworkGameStarted;

    public static User CurrentUser { get; set; }
    public static User ActiveFriend { get; private set; }
    public static List<User> Friends { get; private set; }
    public static List<User> FoundedUsers { get; private set; }
    public static List<User> FriendRequests { get; private set; }
    public static List<Message> UserMessages { get; private set; }
    public static List<Message> ChatMessages { get; private set; }
    public static List<Message> UserInvites { get; private set; }
    public static string LastError { get; private set; }
    /// <summary>
    /// Mirrors the request layer's own flag rather than tracking requests here.
    /// </summary>
    public static bool IsLoading { get { return GameCenterRequests.IsLoading; } }
    public static int UnreadMessagesCount { get; private set; }
    public static int NewInvitesCount { get; private set; }

    /// <summary>
    /// Connects to Photon if needed, or alerts and goes back when there is no NetworkManager;
    /// either way it resets every list and starts sign-in, so calling it again discards loaded
    /// data.
    /// </summary>
    public static void Init()
    {
        if (NetworkManager.Instance != null)
        {
            if (!PhotonNetwork.connected)
            {
                NetworkManager.Instance.ConnectToPhotonServer();
            }
        }
        else
        {
            GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("no_connection"), new string[] { Localization.Get("OK") },
                        new Action[] {
                            GuiManager.HistoryBack
                        });
        }

        Friends = new List<User>();
        FoundedUsers = new List<User>();
        FriendRequests = new List<User>();
        UserMessages = new List<Message>();
        ChatMessages = new List<Message>();
        UserInvites = new List<Message>();

        // Removing before adding keeps exactly one subscription of the invite handler however many
        // times Init runs.
        OnNewInvitesReceived -= OnNewNetworkInvitesReceived;
        OnNewInvitesReceived += OnNewNetworkInvitesReceived;

        InitUser();
    }

    /// <summary>
    /// An empty ProfileId is sent as 0; otherwise it must be a decimal integer, since
    /// Convert.ToInt32 throws on other text. A good reply raises OnUserCreated, starts friend and
    /// message loads, clears the pending flag and saves the profile; an error reply only goes to
    /// OnErrorRecieved.
    /// </summary>
    public static void CreateUser()
    {
        GameCenterRequests.UpdateOrCreateUser((string.IsNullOrEmpty(Profile.Current.ProfileId)) ? 0 : Convert.ToInt32(Profile.Current.ProfileId),
            FacebookManager.UserId,
            Profile.Current.GameCenterProfileName, 
            string.Empty,
            delegate(WwwRequest sender, string result)
        {
            User user = User.Parse(result);
            if (!user.HasError)
            {
                if (OnUserCreated != null)
                {
                    OnUserCreated();
                }

                LoadFriends();
                LoadMessages();
                IsUserRequestPending = false;

                Profile.Current.Save(true);
            }
            else
            {
                if (OnErrorRecieved != null)
                {
                    OnErrorRecieved(user.Error);
                }
            }
        });
    }

    /// <summary>
    /// Does nothing without a current profile that has a game-center name. The pending flag is
    /// raised before the request so Update will not resend while it runs; a good reply sets
    /// CurrentUser, which moves Update from sign-in retries to polling.
    /// </summary>
    public static void InitUser()
    {
        if (Profile.Current != null && !string.IsNullOrEmpty(Profile.Current.GameCenterProfileName))
        {
            IsUserRequestPending = true;
            GameCenterRequests.InitializeUser(Profile.Current.GameCenterProfileName, string.Empty, delegate(WwwRequest sender, string result)
            {
                User user = User.Parse(result);
                if (!user.HasError)
                {
                    CurrentUser = user;
                    IsUserRequestPending = false;

                    LoadFriends();
                    LoadMessages();
                }
                else
                {
                    // Both messages cover an unknown or clashing profile and offer CreateUser;
                    // any other error is only shown to the user.
                    if (user.Error.Contains("already exist") || user.Error.Contains("User not found"))
                    {
                        GuiManager.ShowAlert(string.Empty, Localization.Get("create_new_user"), new string[] { Localization.Get("OK"), Localization.Get("Cancel") },
                            new Action[] {
                            CreateUser,
                            null
                        });
                    }

                    else
                    {
                        // Clearing the pending flag only when OK is pressed lets Update retry
                        // sign-in after the user has seen the error.
                        GuiManager.ShowAlert(string.Empty, user.Error, new string[] { Localization.Get("OK") }, new Action[] { delegate { IsUserRequestPending = false; } });
                    }
                }
            }, string.Empty, string.Empty, 0, "DefenceEffect");
        }
    }

    /// <summary>
    /// FoundedUsers is replaced only on a good reply; the event passes the result count, which may
    /// be 0.
    /// </summary>
    public static void FindUsers(string text)
    {
        GameCenterRequests.SearchUsersBySomeText(text, delegate(WwwRequest sender, string result)
        {
            List<User> users = User.ParseList(result);
            if (!users.HasError<User>())
            {
                FoundedUsers = users;

                if (OnUsersFound != null)
                {
                    OnUsersFound(users.Count);
                }
            }
            else
            {
                if (OnErrorRecieved != null)
                {
                    OnErrorRecieved(users.GetError<User>());
                }
            }
        });
    }

    /// <summary>
    /// The flag passed to OnFriendsLoaded is true when any returned friend is absent from the old
    /// list or has changed IsOnline; friends that disappeared do not set it. Example: old {3
    /// online, 5 offline} and new {3 online, 5 online} give true through friend 5; new {3 online}
    /// alone gives false, yet Friends still shrinks to one entry.
    /// </summary>
    public static void LoadFriends()
    {
        if (CurrentUser != null)
        {
            GameCenterRequests.GetFrends(CurrentUser.Id, RequestStatus.Accepted, delegate(WwwRequest sender, string result)
            {
                List<User> users = User.ParseList(result);
                bool flag = false;
                if (!users.HasError<User>())
                {
                    foreach (User user in users)
                    {
                        User user2 = Friends.FirstOrDefault<User>(x => x.Id == user.Id);
                        if (user2 == null)
                        {
                            flag = true;
                        }
                        else if (user2.IsOnline != user.IsOnline)
                        {
                            flag = true;
                        }
                    }
                    // Replaced only after the loop, since the comparison reads the old list.
                    Friends = users;
                    if (OnFriendsLoaded != null)
                    {
                        OnFriendsLoaded(flag);
                    }
                }
                else
                {
                    if (OnErrorRecieved != null)
                    {
                        OnErrorRecieved(users.GetError<User>());
                    }
                }
            });
        }
    }

    /// <summary>
    /// Stores the pending requests and reports their count on every good reply, so listeners get
    /// the count on each poll, even when it is unchanged or 0.
    /// </summary>
    public static void LoadFriendRequest()
    {
        if (CurrentUser != null)
        {
            GameCenterRequests.GetFrendRequests(CurrentUser.Id, delegate(WwwRequest sender, string result)
            {
                List<User> users = User.ParseList(result);
                if (!users.HasError<User>())
                {
                    FriendRequests = users;
                    if (OnNewFriendRequestReceived != null)
                    {
                        OnNewFriendRequestReceived(users.Count);
                    }
                }
                else
                {
                    if (OnErrorRecieved != null)
                    {
                        OnErrorRecieved(users.GetError<User>());
                    }
                }
            });
        }
    }

    /// <summary>
    /// CurrentUser must be set before calling; unlike the load methods, this one and the next three
    /// do not check it. The reply content is not inspected and the friends list is reloaded either
    /// way.
    /// </summary>
    public static void AcceptFriendRequest(int user_id)
    {
        GameCenterRequests.AcceptFrendsRequest(CurrentUser.Id, user_id, delegate(WwwRequest sender, string result)
        {
            LoadFriends();
        });
    }

    public static void DenyFriendRequest(int user_id)
    {
        GameCenterRequests.RejectFrendsRequest(CurrentUser.Id, user_id, delegate(WwwRequest sender, string result)
        {
            LoadFriends();
        });
    }

    public static void AcceptAllFriendRequest()
    {
        GameCenterRequests.AcceptAllFrendRequests(CurrentUser.Id, delegate(WwwRequest sender, string result)
        {
            LoadFriends();
        });
    }

    public static void DenyAllFriendRequest()
    {
        GameCenterRequests.RejectAllFrendRequests(CurrentUser.Id, delegate(WwwRequest sender, string result)
        {
            LoadFriends();
        });
    }

    /// <summary>
    /// Sends a fixed greeting text; friends and requests are reloaded only when CheckForError finds
    /// no error in the reply.
    /// </summary>
    public static void SendFriendRequest(int user_id)
    {
        GameCenterRequests.SendAddToFrendsRequest(CurrentUser.Id, user_id, "Hi, let me be your friend.", delegate(WwwRequest sender, string result)
        {
            if (!CheckForError(result))
            {
                LoadFriends();
                LoadFriendRequest();
            }
        });
    }

    /// <summary>
    /// Splits the reply into plain messages and invites, and sets both counts to the sizes of those
    /// lists, so each poll recomputes them from the server's full list. Events fire only for
    /// non-zero counts; because Update polls every five seconds, invites still on the server raise
    /// OnNewInvitesReceived again on each poll.
    /// </summary>
    public static void LoadMessages()
    {
        if (CurrentUser != null)
        {
            GameCenterRequests.GetMessages(CurrentUser.Id, delegate(WwwRequest sender, string result)
            {
                List<Message> messages = Message.ParseList(result);
                if (!messages.HasError<Message>())
                {
                    UserMessages = messages.Where(x => x.MessageType == MessageType.Message).ToList();
                    UserInvites = messages.Where(x => x.MessageType == MessageType.Invite).ToList();

                    UnreadMessagesCount = messages.Count(x => x.MessageType == MessageType.Message);
                    NewInvitesCount = messages.Count(x => x.MessageType == MessageType.Invite);

                    if (NewInvitesCount > 0 && OnNewInvitesReceived != null)
                    {
                        OnNewInvitesReceived();
                    }

                    if (UnreadMessagesCount > 0 && OnNewMessagesReceived != null)
                    {
                        OnNewMessagesReceived(UnreadMessagesCount);
                    }
                }
                else
                {
                    if (OnErrorRecieved != null)
                    {
                        OnErrorRecieved(messages.GetError<Message>());
                    }
                }
            });
        }
    }

    /// <summary>
    /// Builds one conversation from two inboxes: messages from user_id in the current user's inbox,
    /// and messages from the current user in user_id's inbox. The replies may arrive in either
    /// order; each good one appends to ChatMessages and calls MessageLoading, and only the second
    /// raises OnChatMessagesLoaded. If either reply is an error, the event is not raised for this
    /// load, and ChatMessages is in arrival order, not sorted.
    /// </summary>
    public static void LoadMessagesForUser(int user_id)
    {
        if (CurrentUser != null)
        {
            // Reset first so the replies of this call count from zero.
            MessagesState = MessagesLoadingState.NotLoaded;
            ChatMessages = new List<Message>();

            GameCenterRequests.GetMessages(CurrentUser.Id, delegate(WwwRequest sender, string result)
            {
                List<Message> messages = Message.ParseList(result);
                if (!messages.HasError<Message>())
                {
                    ChatMessages.AddRange(messages.Where(x => x.SentUserId == user_id && x.MessageType == MessageType.Message));

                    MessageLoading();
                }
                else
                {
                    if (OnErrorRecieved != null)
                    {
                        OnErrorRecieved(messages.GetError<Message>());
                    }
                }
            });

            GameCenterRequests.GetMessages(user_id, delegate(WwwRequest sender, string result)
            {
                List<Message> messages = Message.ParseList(result);
                if (!messages.HasError<Message>())
                {
                    ChatMessages.AddRange(messages.Where(x => x.SentUserId == CurrentUser.Id && x.MessageType == MessageType.Message));

                    MessageLoading();
                }
                else
                {
                    if (OnErrorRecieved != null)
                    {
                        OnErrorRecieved(messages.GetError<Message>());
                    }
                }
            });
        }
    }

    public static void SendInvite(int to_user_id) 
    {
        if (CurrentUser != null) 
        {

        }
    }

    /// <summary>
    /// Sends "Message" as the title; OnMessageSend fires on any reply, error or not.
    /// </summary>
    public static void SendMessage(int user_id, string message)
    {
        if (CurrentUser != null)
        {
            GameCenterRequests.SendMessage(CurrentUser.Id, user_id, "Message", message, MessageType.Message, delegate(WwwRequest sender, string result)
            {
                if (OnMessageSend != null)
                {
                    OnMessageSend();
                }
            });
        }
    }

    /// <summary>
    /// Ids are joined with the invariant culture, e.g. invites 7 and 12 give "7,12", and no invites
    /// give an empty string. The local list is cleared at once, while NewInvitesCount drops to 0
    /// only when the reply arrives.
    /// </summary>
    public static void CancelAllInvites()
    {
        if (CurrentUser != null)
        {
            string id = string.Join(",", UserInvites.Select(message => message.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            UserInvites.Clear();

            GameCenterRequests.MarkMessagesAsDelivered(CurrentUser.Id, id, delegate(WwwRequest sender, string result)
            {
                NewInvitesCount = 0;
            });
        }
    }

    /// <summary>
    /// The amount subtracted is ChatMessages.Count when the reply arrives, not when the request was
    /// sent, because the callback reads the list then.
    /// </summary>
    public static void MarkMessagesAsDelivered()
    {
        if (CurrentUser != null)
        {
            string id = string.Join(",", ChatMessages.Select(message => message.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());

            GameCenterRequests.MarkMessagesAsDelivered(CurrentUser.Id, id, delegate(WwwRequest sender, string result)
            {
                UnreadMessagesCount -= ChatMessages.Count;
            });
        }
    }

    /// <summary>
    /// Subtracts list.Count as it stands when the reply arrives.
    /// </summary>
    public static void MarkMessagesAsDelivered(List<Message> list)
    {
        if (CurrentUser != null)
        {
            string id = string.Join(",", list.Select(message => message.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());

            GameCenterRequests.MarkMessagesAsDelivered(CurrentUser.Id, id, delegate(WwwRequest sender, string result)
            {
                UnreadMessagesCount -= list.Count;
            });
        }
    }

    /// <summary>
    /// The count is taken before Clear, which empties all of UserMessages, including messages from
    /// other senders, until the next LoadMessages refills it. Example: three messages from user_id
    /// and two from others send three ids and subtract 3.
    /// </summary>
    public static void MarkMessagesAsDeliveredForUser(int user_id)
    {
        if (CurrentUser != null)
        {
            string id = string.Join(",", UserMessages.Where(x => x.SentUserId == user_id).Select(message => message.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            int count = UserMessages.Count(x => x.SentUserId == user_id);
            UserMessages.Clear();

            GameCenterRequests.MarkMessagesAsDelivered(CurrentUser.Id, id, delegate(WwwRequest sender, string result)
            {
                UnreadMessagesCount -= count;
            });
        }
    }

    /// <summary>
    /// Runs on each OnNewInvitesReceived: it hides the waiting control, then shows one alert for
    /// the first invite while none is showing, using the localized "player" text when the invite
    /// has no title. The invite text is kept as the room to join, matching the room name that
    /// OnNetworkGameCreated sends.
    /// </summary>
    private static void OnNewNetworkInvitesReceived()
    {
        WaitingControl.Hide();
        Message invite = UserInvites.FirstOrDefault(x => x.MessageType == MessageType.Invite);

        if (invite != null && !IsInviteShowing)
        {
            IsInviteShowing = true;

            GuiManager.ShowAlert("GameRequest",
                ((string.IsNullOrEmpty(invite.Title)) ? Localization.Get("player") : invite.Title) +  " " + Localization.Get("invite_to_game"),
                new string[] { Localization.Get("join_game"), Localization.Get("Cancel") },
                        new Action[] {
                            JoinNetworkGame,
                            CancelAllGameInvites
                        });

            RoomName = invite.Text;
        }
    }

    /// <summary>
    /// A successful join clears the invite state, marks the invites delivered, shows the waiting
    /// control and raises OnNetworkGameStarted; on failure, the alert's OK button does the same
    /// clearing.
    /// </summary>
    private static void JoinNetworkGame()
    {
        if (NetworkManager.Instance.JoinGame(RoomName))
        {
            CancelAllGameInvites();
            WaitingControl.Show();

            if (OnNetworkGameStarted != null)
            {
                OnNetworkGameStarted();
            }
        }
        else
        {
            GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("games_not_found"), new string[] { Localization.Get("OK") },
                        new Action[] {
                            CancelAllGameInvites
                        });
        }
    }

    /// <summary>
    /// Loads the survival stage whose index is the room's "level" property, or stage 0 when that
    /// property is missing, always starting at wave 0. The property must hold a boxed int, since
    /// the direct cast throws for any other type.
    /// </summary>
    public static void SetMissionProperty()
    {
        WaitingControl.Hide();

        if (PhotonNetwork.room != null)
        {
            int stage = 0;

            if (PhotonNetwork.room.customProperties.ContainsKey("level"))
            {
                stage = (int)PhotonNetwork.room.customProperties["level"];
            }
            else
            {
                Debug.LogError("Can't get room's level property");
            }

            StageInformation info = MissionManager.AllMissions[2].SurvivalStages[stage];
            info.startWave = 0;
            MissionManager.LoadStage(info);
        }
        else
        {
            // The single null action leaves the OK button without a handler.
            GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("no_connection"), new string[] { Localization.Get("OK") }, new Action[1]);
        }
    }

    /// <summary>
    /// Resetting the flag lets a later invite poll show a new alert.
    /// </summary>
    private static void CancelAllGameInvites()
    {
        IsInviteShowing = false;
        CancelAllInvites();
    }

    /// <summary>
    /// Stores both users for OnNetworkGameCreated and subscribes it to the game-created event,
    /// removing it first so repeated calls leave one subscription; NetworkManager.Instance must
    /// exist.
    /// </summary>
    public static void StartNetworkGame(User user, User friend)
    {
        CurrentUser = user;
        ActiveFriend = friend;

        NetworkManager.Instance.OnGameCreated -= OnNetworkGameCreated;
        NetworkManager.Instance.OnGameCreated += OnNetworkGameCreated;
    }

    /// <summary>
    /// Only a created room sends anything: an invite message to ActiveFriend, with the sender's
    /// name as the title and the room name as the text. The friend's OnNewNetworkInvitesReceived
    /// shows it, and JoinNetworkGame uses that room name.
    /// </summary>
    public static void OnNetworkGameCreated(bool created, string roomName)
    {
        if(created)
        {
            GameCenterRequests.SendMessage(CurrentUser.Id, ActiveFriend.Id, CurrentUser.Name, roomName, MessageType.Invite, delegate(WwwRequest sender, string result)
            {
                Debug.Log("Invite sends to user " + ActiveFriend.Name);
            });
        }
    }

    /// <summary>
    /// Each check fires when more than five seconds have passed since its last run; e.g. a friends
    /// check at 12.0 runs again at the first call after 17.0, such as 17.1. The three timers are
    /// independent, so one call can send several requests.
    /// </summary>
    public static void Update()
    {
        if (CurrentUser != null)
        {
            if (Time.time - TimeToNextFriendsCheck > TimeToCheckFriends)
            {
                LoadFriends();
                TimeToNextFriendsCheck = Time.time;
            }

            if(Time.time - TimeToNextMessagesCheck > TimeToCheckMessages)
            {
                LoadMessages();
                TimeToNextMessagesCheck = Time.time;
            }

            if (Time.time - TimeToNextFriendRequestCheck > TimeToCheckFriendRequests)
            {
                LoadFriendRequest();
                TimeToNextFriendRequestCheck = Time.time;
            }
        }
        else
        {
            // While no user is signed in, a new InitializeUser request is sent only when none
            // is pending; a failed reply waits for its alert, CreateUser or another Init.
            if (!IsUserRequestPending)
            {
                InitUser();
            }
        }
    }

    /// <summary>
    /// Returns true and reports the error when the parsed reply has one; otherwise returns false.
    /// </summary>
    private static bool CheckForError(string result)
    {
        var jsonClass = UnityUtils.JsonBase.Parse(result);
        if (jsonClass.HasError)
        {
            if (OnErrorRecieved != null)
            {
                OnErrorRecieved(jsonClass.Error);
            }
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// The first reply moves NotLoaded to Loading. The second reply, seen as Loading, raises
    /// OnChatMessagesLoaded and sets Loaded.
    /// </summary>
    private static void MessageLoading()
    {
        if (DefenceGameCenterManager.MessagesState == MessagesLoadingState.Loading)
        {
            if (OnChatMessagesLoaded != null)
            {
                OnChatMessagesLoaded();
            }
            DefenceGameCenterManager.MessagesState = MessagesLoadingState.Loaded;
            return;
        }
        DefenceGameCenterManager.MessagesState += 1;
    }

    /// <summary>
    /// The order matters, because MessageLoading steps from NotLoaded to Loading with += 1.
    /// </summary>
    private enum MessagesLoadingState
    {
        NotLoaded,
        Loading,
        Loaded
    }
}
