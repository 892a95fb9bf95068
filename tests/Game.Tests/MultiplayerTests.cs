/*
 * Plays the friend centre, two-player games and the social and shop plugins through Online's
 * helpers: boot, first run, then taps or direct calls, with Online.Pump stepping frames until a
 * condition holds or the step limit passes. Remote players are PhotonClient objects added to
 * PhotonNetwork; their JoinRoom, RPC and LeaveRoom calls act on the room the local game makes or
 * joins, and their received list records what the local game sent them. Static handlers are
 * removed in finally blocks, and Dispose clears the signed-in user and resets Online after each
 * test.
 */
using System;
using GameCenterUtils.Models;
using Plugins.GameCenter;
using UnityEngine;
using ServerConnection;
using Xunit;

// The friend centre and two-player games from the booted menu: its NetworkManager runs the friend
// service's requests and Photon.
public class MultiplayerTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and calls Dispose after it, so a user signed in by
	/// one test does not carry into the next.
	/// </summary>
	public void Dispose()
	{
		DefenceGameCenterManager.CurrentUser = null;
		Online.Reset();
	}

	[Fact]
	public void FriendCentreFindsAPlayerBefriendsAndChatsWithHim()
	{
		Online.Boot("device-gc");
		Online.FirstRun("gamer");
		// NetworkManager starts the friend service a second after it wakes.
		Engine.Run(40);
		// Both names share one random eight-character suffix: name "alpha1a2b3c4d" gives
		// friendName "beta1a2b3c4d", so each run meets fresh users.
		string name = "alpha" + Guid.NewGuid().ToString("N").Substring(0, 8), friendName = "beta" + name.Substring(5);
		User friend = null;
		bool created = false, sent = false, accepted = false, chat = false;
		Action onCreated = () => created = true, onSent = () => sent = true, onChat = () => chat = true;
		DefenceGameCenterManager.OnUserCreated += onCreated;
		DefenceGameCenterManager.OnMessageSend += onSent;
		DefenceGameCenterManager.OnChatMessagesLoaded += onChat;
		try
		{
			// The other player signs up elsewhere; this one creates its user and is signed in with it.
			GameCenterRequests.UpdateOrCreateUser(0, string.Empty, friendName, string.Empty, (sender, result) => friend = User.Parse(result));
			// The unknown name is offered a new user once; declined, it is not asked again.
			Profile.Current.GameCenterProfileName = name;
			Assert.True(Online.Pump(() => Online.Alert() == Localization.Get("create_new_user")));
			// A condition that never holds just steps 30 frames: once to let the alert settle
			// before the tap, once to give it time to come back if it were going to.
			Online.Pump(() => false, 30);
			Online.Tap("Alert(Clone)/Right");
			Online.Pump(() => false, 30);
			Assert.Null(Online.Alert());
			DefenceGameCenterManager.CreateUser();
			// Waits on three things: the created event, the friend's creation callback and the
			// current user being set.
			Assert.True(Online.Pump(() => created && friend != null && DefenceGameCenterManager.CurrentUser != null));
			Assert.Equal(name, DefenceGameCenterManager.CurrentUser.Name);

			DefenceGameCenterManager.FindUsers(friendName);
			Assert.True(Online.Pump(() => DefenceGameCenterManager.FoundedUsers.Exists(u => u.Id == friend.Id)));
			// No callback is given here, so the test waits for GameCenterRequests.IsLoading to
			// clear; the friend then accepts through a direct request.
			DefenceGameCenterManager.SendFriendRequest(friend.Id);
			Assert.True(Online.Pump(() => !GameCenterRequests.IsLoading));
			GameCenterRequests.AcceptAllFrendRequests(friend.Id, (sender, result) => accepted = true);
			Assert.True(Online.Pump(() => accepted));
			DefenceGameCenterManager.LoadFriends();
			Assert.True(Online.Pump(() => DefenceGameCenterManager.Friends.Exists(u => u.Id == friend.Id)));

			DefenceGameCenterManager.SendMessage(friend.Id, "hi");
			Assert.True(Online.Pump(() => sent));
			DefenceGameCenterManager.LoadMessagesForUser(friend.Id);
			Assert.True(Online.Pump(() => chat));
			// The message must be stored as a plain Message to the friend, not as an invite.
			Assert.Contains(DefenceGameCenterManager.ChatMessages, m => m.Text == "hi" && m.ToUserId == friend.Id && m.MessageType == MessageType.Message);

			// A two-player game for the friend, as the friend centre's start button makes it: the stage's room goes to him as an invite, and he joins by it.
			DefenceGameCenterManager.StartNetworkGame(DefenceGameCenterManager.CurrentUser, friend);
			MissionManager.LoadStage(MissionManager.AllMissions[2].SurvivalStages[0]);
			// After StartNetworkGame, loading the stage makes the room; IsLoading must also clear
			// so the invite has been sent before the friend's messages are read.
			Assert.True(Online.Pump(() => PhotonNetwork.room != null && !GameCenterRequests.IsLoading));
			System.Collections.Generic.List<Message> invites = null;
			GameCenterRequests.GetMessages(friend.Id, (sender, result) => invites = Message.ParseList(result));
			Assert.True(Online.Pump(() => invites != null));
			Message invite = invites.Find(m => m.MessageType == MessageType.Invite);
			// The invite's text is the room name, so joining by it puts the friend in the same
			// room, for a count of 2.
			Assert.True(PhotonNetwork.AddRemoteClient("beta").JoinRoom(invite.Text, false));
			Assert.Equal(2, PhotonNetwork.room.playerCount);
		}
		finally
		{
			DefenceGameCenterManager.OnUserCreated -= onCreated;
			DefenceGameCenterManager.OnMessageSend -= onSent;
			DefenceGameCenterManager.OnChatMessagesLoaded -= onChat;
		}
	}

	[Fact]
	public void TwoPlayerGameIsHostedFromTheLobbyJoinedAndPlayedOnBothSides()
	{
		Online.Boot("device-mp");
		Online.FirstRun("host");
		Engine.Run(40);
		Online.Tap("Network");
		Engine.Run(40);
		// The label ends with ": 1" while only this player is online.
		Assert.EndsWith(": 1", Online.Find("NetworkLobby(Clone)/PlayersOnline").GetComponent<UILabel>().text);
		// The host picks a stage of the lobby's list; the stage's scene makes the room.
		Online.Tap("NetworkLobby(Clone)/Create");
		Online.Tap("SmallStageInfo(Clone)/Button");
		Online.Tap("Briefing(Clone)/Play");
		Assert.True(Online.Pump(() => GameStateManager.CurrentState == GameState.WaitingUserForStartLevel));
		Assert.Equal(Level.Level0_Network, GameContent.Instance.CurrentLevel);
		Room room = PhotonNetwork.room;
		Assert.Equal(2, room.maxPlayers);

		// A second player joins: the host loads the stage again for both, and both say they are ready.
		PhotonClient guest = PhotonNetwork.AddRemoteClient("guest");
		Assert.True(guest.JoinRoom(room.name, false));
		// 200 frames give the host time to see the guest join and load the stage again for both.
		Engine.Run(200);
		Assert.True(NetworkManager.Instance.IsSecondPlayerConnected);
		// Holding Space for two frames is the host's ready; with the guest not ready the state
		// waits for the other player.
		Input.SetKey(KeyCode.Space, true);
		Engine.Run(2);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(GameState.WaitingForOtherPlayer, GameStateManager.CurrentState);
		// Setting player_two_is_ready to 1 on the room stands for the guest's ready; with both
		// ready the game starts and the room is hidden.
		room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "player_two_is_ready", 1 } });
		Engine.Run(10);
		Assert.Equal(GameState.InNetworkGame, GameStateManager.CurrentState);
		Assert.False(room.visible);

		// The host's shots go to the guest; the guest's shots, strikes and kills come to the host.
		// A survival stage installs no weapon: the player switches to one.
		WeaponManager.NextWeapon();
		// Waits up to 600 frames for a weapon to be installed and the switch to end; firing before
		// that would send no shot.
		Assert.True(Engine.RunUntil(() => TurretHelper.SelectedTurret.CurrentWeapon != null && !Turret.IsSwitchingWeaponNow, 600));
		Input.SetMouseButton(0, true);
		Engine.Run(30);
		Input.SetMouseButton(0, false);
		// The host's shot must reach the guest as ShootMultiplayerRPC with 1 as its seventh
		// argument; the guest's own shot below passes 0 there.
		Assert.Contains(guest.received, r => r.methodName == "ShootMultiplayerRPC" && (int)r.parameters[6] == 1);
		// Compared at the end: none of the guest's RPCs may log an error.
		int errors = Debug.errorCount;
		guest.RPC(1, "ShootMultiplayerRPC", PhotonTargets.All, (int)PlayersWeapons.RPK, Vector3.zero, Vector3.forward, (int)ProjectileType.Bullet, 10f, 100f, 0);
		guest.RPC(1, "CreateAircraftSupportRPC", PhotonTargets.All, (int)AircraftSupportWeaponType.Artillery, Vector3.zero);
		// The guest's strike must be launched on the host at once, with no frame stepped.
		Assert.True(AircraftSupportManager.LaunchedWeapons.ContainsKey(AircraftSupportWeaponType.Artillery));
		var units = MissionManager.CurrentWave.AliveUnitsForNetworkSync;
		// More than one unit is needed so First and Last name different units.
		Assert.True(Online.Pump(() => units.Count > 1));
		var first = System.Linq.Enumerable.First(units);
		// A kill from the guest, named by the unit's key, kills the host's unit at once.
		guest.RPC(1, "UnitDie", PhotonTargets.All, first.Key);
		Assert.True(first.Value.IsDead);
		var second = System.Linq.Enumerable.Last(units);
		// A death on the host, by health set to 0, must go to the guest as UnitDie with that
		// unit's key.
		second.Value.Health = 0;
		Assert.Contains(guest.received, r => r.methodName == "UnitDie" && (int)r.parameters[0] == second.Key);
		Assert.Equal(errors, Debug.errorCount);

		// The guest leaves: after five seconds the host is told so.
		guest.LeaveRoom();
		// The leave notice must show within 300 frames.
		Assert.True(Engine.RunUntil(() => MenuTests.Label("BBHelper(Clone)/Text").text == Localization.Get("BigEyes_PlayerLeave"), 300));
	}

	[Fact]
	public void FriendCentreDeniesARequestAndJoinsAFriendsGameByHisInvite()
	{
		Online.Boot("device-invite");
		Online.FirstRun("gamer");
		Engine.Run(40);
		// As in the friend test, "delta" + name.Substring(5) shares the random suffix:
		// "gamma1a2b3c4d" pairs with "delta1a2b3c4d".
		string name = "gamma" + Guid.NewGuid().ToString("N").Substring(0, 8);
		User friend = null;
		bool sent = false;
		GameCenterRequests.UpdateOrCreateUser(0, string.Empty, "delta" + name.Substring(5), string.Empty, (sender, result) => friend = User.Parse(result));
		Profile.Current.GameCenterProfileName = name;
		DefenceGameCenterManager.CreateUser();
		Assert.True(Online.Pump(() => friend != null && DefenceGameCenterManager.CurrentUser != null));
		int me = DefenceGameCenterManager.CurrentUser.Id;

		// The friend asks this player for friendship by a direct request, so a request is waiting
		// to be denied.
		GameCenterRequests.SendAddToFrendsRequest(friend.Id, me, "hi", (sender, result) => sent = true);
		Assert.True(Online.Pump(() => sent));
		DefenceGameCenterManager.LoadFriendRequest();
		Assert.True(Online.Pump(() => DefenceGameCenterManager.FriendRequests.Exists(u => u.Id == friend.Id)));
		DefenceGameCenterManager.DenyAllFriendRequest();
		Assert.True(Online.Pump(() => !GameCenterRequests.IsLoading));
		DefenceGameCenterManager.LoadFriendRequest();
		// Reloading after the deny must find no request left.
		Assert.True(Online.Pump(() => DefenceGameCenterManager.FriendRequests.Count == 0));

		// The friend makes a room and invites this player, whose poll shows the invite; joining loads the room's stage.
		PhotonClient host = PhotonNetwork.AddRemoteClient("friend");
		// The friend's room carries level 0 and both ready flags at 0, the properties a joining
		// player reads.
		host.CreateRoom("Game_friend", true, true, 2, new ExitGames.Client.Photon.Hashtable { { "level", 0 }, { "player_one_is_ready", 0 }, { "player_two_is_ready", 0 } }, null);
		// The invite's text is the room name; the local poll shows it as an alert whose Left
		// button joins.
		GameCenterRequests.SendMessage(friend.Id, me, "delta", "Game_friend", MessageType.Invite, null);
		Assert.True(Online.Pump(() => Online.Alert() != null));
		Online.Tap("Alert(Clone)/Left");
		Assert.Equal("Game_friend", PhotonNetwork.room.name);
		Assert.False(NetworkManager.Instance.IsFirstPlayer);
		Assert.True(Online.Pump(() => GameContent.Instance.CurrentLevel == Level.Level0_Network && GameStateManager.CurrentState == GameState.WaitingUserForStartLevel));
		// The joined stage is the very StageInformation instance of the network level's first
		// survival stage.
		Assert.Same(MissionManager.AllMissions[2].SurvivalStages[0], MissionManager.CurrentStageInfo);
	}

	[Fact]
	public void FacebookSharesAnAchievementAndGetsTheScoreOfALostStage()
	{
		// A random six-digit id, so each run signs in as a new account.
		string id = new System.Random().Next(100000, 999999).ToString();
		Online.Boot("device-fb-post");
		FB.Account = new FBAccount(id, "Cid");
		Online.FirstRun(null);
		Online.Tap("Login(Clone)/Facebook");
		Assert.True(Online.Pump(() => Online.Alert() == Localization.Get("create_new_user")));
		Online.Tap("Alert(Clone)/Left");
		Assert.True(Online.Pump(() => Profile.Current != null && ServerCommunication.LogedIn == 1));

		// The welcome achievement, taken at the start, has its share button.
		GuiManager.ShowGUIScreen(GUIScreen.NewAchivementScreen, true);
		// The first achievement item with its share button shown; the next lines expect it to be
		// the welcome one.
		NewAchivementButton item = Array.Find(MenuTests.Items<NewAchivementButton>(), i => i.achivementSharebtn.gameObject.activeSelf);
		UICamera.Click(item.achivementSharebtn.gameObject);
		Assert.Single(FB.Feeds);
		Assert.Equal(AchievementHelper.GetAchievement(AchievementName.Welcome).LocalizedName, FB.Feeds[0]["linkCaption"]);

		MissionManager.LoadStage(MissionManager.AllMissions[0].CampaignStages[0]);
		Engine.Run(3);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		// Each turret takes ten times its maximum health as damage.
		foreach (ObjectiveForEnemy turret in GameObject.FindObjectsOfType(typeof(ObjectiveForEnemy)))
			if (turret.IsTurret)
				turret.Hit(turret.MaxHp * 10);
		Engine.Run(3);
		Assert.Equal(GameState.StageComplete, GameStateManager.CurrentState);
		// Once the stage is complete, the account's score must equal the profile's experience.
		Assert.Equal((long)Profile.Current.Experience, FB.Account.Score);
	}

	[Fact]
	public void PocketChangeOnIosNotifiesOpensItsShopAndPausesTheGame()
	{
		Online.Boot("device-pocket", RuntimePlatform.IPhonePlayer);
		// Counters are read first, so the checks count only this run's notifications and shop
		// openings.
		int shown = PocketChangeIos.NotificationsShown, opened = PocketChangeIos.ShopOpened;
		Online.FirstRun("pocket");
		Engine.Run(120);
		Assert.Equal(shown + 1, PocketChangeIos.NotificationsShown);
		Online.Tap("MainMenuUI(Clone)/PocketChange");
		Assert.Equal(opened + 1, PocketChangeIos.ShopOpened);
		GameObject control = GameObject.Find("PocketChangeIosControlObject");
		GameState state = GameStateManager.CurrentState;
		// Pause moves the game to ActivePause; resume returns it to the state seen before the
		// pause.
		control.SendMessage("pauseInterface");
		Assert.Equal(GameState.ActivePause, GameStateManager.CurrentState);
		control.SendMessage("resumeInterface");
		Assert.Equal(state, GameStateManager.CurrentState);
	}

	[Fact]
	public void PocketChangeOnAndroidNotifiesAndOpensItsShopOnTheDevice()
	{
		Online.Boot("device-pocket-android", RuntimePlatform.Android);
		Online.FirstRun("pocket");
		Engine.Run(120);
		// On Android these show only as Java calls recorded by name in AndroidJavaObject.calls.
		Assert.Contains("com.pocketchange.android.PocketChange.displayNotification", AndroidJavaObject.calls);
		Assert.Contains("com.pocketchange.android.PocketChange.openShop", Online.TapAndCall("MainMenuUI(Clone)/PocketChange"));
	}
}
