using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ServerConnection;
using UnityEngine;
using Xunit;

// The online jobs as a player runs them: the menu scene that the host boots, its buttons and alerts,
// against the game servers' stand-in on loopback and the store, Facebook and device stand-ins.
public class OnlineTests : IDisposable
{
	public void Dispose()
	{
		Online.Reset();
	}

	[Fact]
	public void AccountRegistersUploadsRemindsAndRestoresOnAnotherDevice()
	{
		string email = Online.NewEmail();
		string data = Online.Boot("device-a");
		Assert.True(ServerCommunication.ConnetionOk);
		Online.FirstRun("alpha");
		Profile.Current.AddMoney(4321);
		int money = Profile.Current.Money;
		int? stored = null;
		Action<int> onStored = c => stored = c;
		ServerCommunication.ProfileStoredResponse += onStored;
		Online.Tap("Footer/Show");
		Online.Type("LoginForm/Email", email);
		Online.Type("LoginForm/Password", "secret1");
		Online.Tap("LoginForm/LogIn");
		Assert.True(Online.Pump(() => ServerCommunication.LogedIn == 1 && stored.HasValue));
		ServerCommunication.ProfileStoredResponse -= onStored;
		Assert.True(Profile.Current.Registered);
		Assert.Equal(0, stored.Value);

		// Another device: a wrong password restores nothing, the right one brings the profile back.
		Online.Boot("device-b");
		Online.FirstRun(null);
		Online.Type("Login(Clone)/Email", email);
		Engine.Run(300);
		Online.Tap("Login(Clone)/ForgetPassword");
		Assert.True(Online.Pump(() => Online.Alert() == Localization.Get("email_was_sent")));
		Online.Close();
		Online.Type("Login(Clone)/Password", "wrong1");
		Online.Tap("Login(Clone)/AnotherDevice");
		Online.Tap("Login(Clone)/LogIn");
		Assert.True(Online.Pump(() => Online.Alert() == Localization.Get("error_code_12")));
		Assert.Null(Profile.Current);
		Online.Close();
		Online.Type("Login(Clone)/Password", "secret1");
		Online.Tap("Login(Clone)/LogIn");
		Assert.True(Online.Pump(() => Profile.Current != null && ServerCommunication.LogedIn == 1));
		Assert.Equal(email, Profile.Current.Email);
		Assert.Equal(money, (int)Profile.Current.Money);

		// The next start on this device logs in by itself.
		Online.Restart(GameBoot.ServerUrl);
		Assert.True(Online.Pump(() => ServerCommunication.LogedIn == 1));
		Assert.Equal(email, Profile.Current.Email);

		// A server that takes the connection and never answers: the log-in and the connection check
		// time out once, without an error each frame after, and the check is answered as failed.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		bool? connected = null;
		Action<bool> onChecked = ok => connected = ok;
		ServerCommunication.CheckConnectionEnd += onChecked;
		try
		{
			ServerSettings.Address = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
			ServerCommunication.LogIn(email, "secret1");
			ServerCommunication.CheckConnection();
			Engine.Run(700);
			int errors = Debug.errorCount;
			Engine.Run(30);
			Assert.Equal(errors, Debug.errorCount);
			Assert.False(connected);
		}
		finally
		{
			ServerCommunication.CheckConnectionEnd -= onChecked;
			silent.Stop();
		}
	}

	// A money pack from the shop: a guest is refused, the store answers unpaid, a paid one the server refuses;
	// offline the shop refuses. The profile gets nothing.
	[Fact]
	public void MoneyPackGrantsNothingUnlessTheServerVerifiesIt()
	{
		Online.Boot("device-ios", RuntimePlatform.IPhonePlayer);
		Online.FirstRun("buyer");
		int money = Profile.Current.Money;
		Assert.Equal(Localization.Get("guest_cannot_make_purchase"), Online.BuyPack());
		Online.Register(Online.NewEmail(), "secret1");
		Assert.Null(Online.BuyPack());
		Assert.True(Online.Pump(() => !WaitingControlShown()));
		StoreKitBinding.PayNextPurchase = true;
		Assert.StartsWith(Localization.Get("error_code_22"), Online.BuyPack());
		Assert.False(StoreKitBinding.PayNextPurchase);
		Online.Pump(() => false, 10);
		Assert.Equal(money, (int)Profile.Current.Money);

		Online.Restart("http://127.0.0.1:1");
		Online.Pump(() => false, 20);
		Assert.Equal(Localization.Get("cannot_make_purchase"), Online.BuyPack());
		Assert.Equal(money, (int)Profile.Current.Money);
	}

	// Android, on a device signed in to Google Play: the first run's Next signs in through it, the game
	// makes the account's profile on the game server, and achievements and scores go to Google Play.
	[Fact]
	public void GooglePlaySignInMakesTheAccountsProfileAndTakesItsAchievementsAndScores()
	{
		string account = "gamer" + new System.Random().Next(100000, 999999);
		AndroidJavaClass.googlePlayAccount = account;
		try
		{
			Online.Boot("device-gp", RuntimePlatform.Android);
			Online.Tap("FirstRunScreen(Clone)/Next");
			Assert.True(Online.Pump(() => Profile.Current != null && Profile.Current.Email == account + "@gp"));
			Assert.Equal(account, Profile.Current.ProfileName);
			// an achievement earned while signed in reaches Google Play
			AchievementHelper.ProcessStrikeKillAchievemnts(PlayersWeapons.IWS2000, UnitName.Apache);
			Assert.Contains(AndroidJavaObject.callArguments, a => a.Length == 1 && "ACHIEVEMENT_ID_ANTIAIRCRAFTER".Equals(a[0]));
			// and a won stage posts its kills to the leaderboard
			AchievementHelper.OnStageComplete();
			Assert.Contains("com.fenlezo.google.GooglePlay.postScore", AndroidJavaObject.calls);
		}
		finally
		{
			AndroidJavaClass.googlePlayAccount = null;
		}
	}

	// Android: the APK check fails on the stand-in device and offers download or exit; behind it the Google
	// billing stand-in answers unpaid, a paid pack is refused by the server, analytics reach the device.
	[Fact]
	public void AndroidChecksItsApkAndBillsThroughGooglePlay()
	{
		Online.Boot("device-android", RuntimePlatform.Android);
		Assert.Equal(Localization.Get("not_valid_apk"), Online.Alert());
		Assert.Equal(Localization.Get("download"), Online.Find("Alert(Clone)/Left").GetComponent<UILabel>().text);
		Assert.Equal(Localization.Get("exit"), Online.Find("Alert(Clone)/Right").GetComponent<UILabel>().text);
		Assert.Contains("com.google.analytics.tracking.android.EasyTracker.getInstance().activityStart", AndroidJavaObject.calls);
		Assert.Contains("com.fenlezo.google.GooglePlay.login", Online.TapAndCall("FirstRunScreen(Clone)/Next"));
		Online.Pump(() => false, 3);
		Online.Type("Login(Clone)/Name", "droid");
		Online.Tap("Login(Clone)/Offline");
		Online.Register(Online.NewEmail(), "secret1");
		// The saved profile asks for a cloud backup; the social screen's Google Play buttons.
		Assert.Contains("com.drasalor.ubh.DrasalorBackupAgent.requestBackup", AndroidJavaObject.calls);
		Online.Tap("MainMenuUI(Clone)/Socials");
		Assert.Contains("com.fenlezo.google.GooglePlay.showAchievements", Online.TapAndCall("Social(Clone)/Achievements"));
		Assert.Contains("com.fenlezo.google.GooglePlay.showScores", Online.TapAndCall("Social(Clone)/Leaderboards"));
		int money = Profile.Current.Money;
		string bundle = Product.GetPackBundleId(PackName.Pack5000);
		int? error = null;
		Action<int, int, string> onVerified = (e, status, bid) => error = e;
		ServerCommunication.VerificationEnd += onVerified;
		// The shop's buy alert waits behind the APK alert; its Buy button asks for the pack.
		InApp.Purchase(bundle);
		Online.Pump(() => false, 200);
		Assert.Null(error);
		GoogleIAB.PayNextPurchase = true;
		InApp.Purchase(bundle);
		Assert.True(Online.Pump(() => error.HasValue));
		ServerCommunication.VerificationEnd -= onVerified;
		Assert.Equal(22, error.Value);
		Online.Pump(() => false, 200);
		Assert.Equal(money, (int)Profile.Current.Money);
		Assert.Contains(AndroidJavaObject.callArguments, a => a.Length == 4 && "receipt verification failed".Equals(a[1]));
		Assert.Equal(Localization.Get("not_valid_apk"), Online.Alert());
		Online.Tap("Alert(Clone)/Left");
		Assert.Equal("market://details?id=" + bundle.Remove(bundle.IndexOf(".android.")), Application.lastOpenedURL);
		Assert.True(Engine.QuitRequested);
	}

	// Facebook: a new profile made from the Facebook account, linked, the friends' scores, an invitation.
	[Fact]
	public void FacebookMakesAProfileLinksItAndInvitesFriends()
	{
		string id = new System.Random().Next(100000, 999999).ToString();
		Online.Boot("device-fb");
		FB.Account = new FBAccount(id, "Ann") { Email = "ann" + id + "@fb.example", Score = 200 };
		FB.Account.Friends.Add(new FBAccount("2" + id, "Bob") { Score = 500 });
		Online.FirstRun(null);
		Online.Tap("Login(Clone)/Facebook");
		// No account for this Facebook user yet: the game offers to make one.
		Assert.True(Online.Pump(() => Online.Alert() == Localization.Get("create_new_user")));
		Online.Tap("Alert(Clone)/Left");
		Assert.True(Online.Pump(() => Profile.Current != null && ServerCommunication.LogedIn == 1));
		Assert.Equal("Ann", Profile.Current.ProfileName);

		Online.Tap("MainMenuUI(Clone)/Socials");
		Online.Tap("Social(Clone)/FacebookLink");
		Assert.True(Online.Pump(() => Profile.Current.Socialization.FacebookLinked));
		Assert.Equal(id, Profile.Current.Socialization.FacebookId);
		Online.Close();
		Online.Tap("Social(Clone)/FriendsScores");
		Assert.True(Online.Pump(() => Online.Find("FriendInvite(Clone)") != null && MenuTests.Items<FriendScoreItem>().Length == 2));
		// only the player's own row carries the mark
		Assert.Equal(new[] { "Ann" }, MenuTests.Items<FriendScoreItem>().Where(r => r.UserMark.activeInHierarchy).Select(r => r.NameLabel.text));
		Online.Tap("FriendInvite(Clone)");
		Assert.Single(FB.Requests);
		Assert.Contains("2" + id, (System.Collections.Generic.List<object>)FB.Requests[0]["to"]);
	}

	static bool WaitingControlShown()
	{
		return GameObject.FindObjectOfType(typeof(WaitingControl)) != null;
	}
}

// Boots the menu as the host does and plays it as a player: taps, typing, alerts.
public static class Online
{
	static string data;
	static RuntimePlatform platform;

	public static void Reset()
	{
		Pump(() => false, 5);
		SystemInfo.deviceUniqueIdentifier = "stand-in-device";
		ServerSettings.Address = GameBoot.ServerUrl;
		StoreKitBinding.PayNextPurchase = false;
		GoogleIAB.Reset();
		FB.Reset();
		PhotonNetwork.Reset();
		AndroidJavaObject.calls.Clear();
		AndroidJavaObject.callArguments.Clear();
	}

	public static string NewEmail()
	{
		return Guid.NewGuid().ToString("N").Substring(0, 12) + "@mail.example.com";
	}

	// Steps frames, letting each frame's requests reach the stand-in, until done or the step count runs out.
	public static bool Pump(Func<bool> done, int steps = 300)
	{
		for (int i = 0; i < steps; i++)
		{
			if (done())
				return true;
			Assert.True(WWW.WaitForPending(10000), "the stand-in did not answer");
			Engine.Step();
		}
		return done();
	}

	public static string Boot(string device, RuntimePlatform on = RuntimePlatform.WindowsPlayer, string server = null)
	{
		Reset();
		SystemInfo.deviceUniqueIdentifier = device;
		platform = on;
		data = GameBoot.Start(on, null, server ?? GameBoot.ServerUrl);
		// The connection check at start.
		Assert.True(Pump(() => ServerCommunication.ConnetionOk || server != null), "no connection to the stand-in");
		return data;
	}

	// Starts the game again on the same data folder, as a new process, with the given server.
	public static void Restart(string server)
	{
		GameBoot.Start(platform, data, server);
	}

	// The first-run screen: Google sign-in does not connect on the stand-in; the player plays offline under name, or stays on the log-in screen.
	public static void FirstRun(string name)
	{
		Tap("FirstRunScreen(Clone)/Next");
		Pump(() => false, 3);
		if (name == null)
			return;
		Type("Login(Clone)/Name", name);
		Tap("Login(Clone)/Offline");
		Assert.Equal(name, Profile.Current.ProfileName);
	}

	public static void Register(string email, string password)
	{
		Tap("Footer/Show");
		Type("LoginForm/Email", email);
		Type("LoginForm/Password", password);
		Tap("LoginForm/LogIn");
		Assert.True(Pump(() => ServerCommunication.LogedIn == 1 && Profile.Current.Registered));
		Tap("Footer/Show");
	}

	// Buys the first money pack from the shop: the alert that refuses it, or null once the purchase is asked for.
	public static string BuyPack()
	{
		Close();
		Tap("MoneyShop");
		Pump(() => false, 3);
		UICamera.Click(Find("Items/Panel/Grid").transform.GetChild(0).gameObject);
		Pump(() => false, 3);
		string refused = Alert();
		if (Find("Alert(Clone)/Left") == null)
			return refused;
		Tap("Alert(Clone)/Left");
		Pump(() => false, 3);
		return Alert();
	}

	public static GameObject Find(string path)
	{
		foreach (Transform t in GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Reverse())
		{
			string full = t.name;
			for (Transform p = t.parent; p != null; p = p.parent)
				full = p.name + "/" + full;
			if (("/" + full).EndsWith("/" + path))
				return t.gameObject;
		}
		return null;
	}

	public static void Tap(string path)
	{
		GameObject go = Find(path);
		Assert.True(go != null, path + " is not on screen");
		UICamera.Click(go);
		Pump(() => false, 3);
	}

	// Taps and gives the device calls that the tap made.
	public static System.Collections.Generic.List<string> TapAndCall(string path)
	{
		int from = AndroidJavaObject.calls.Count;
		Tap(path);
		return AndroidJavaObject.calls.GetRange(from, AndroidJavaObject.calls.Count - from);
	}

	public static void Type(string path, string text)
	{
		Find(path).GetComponent<UIInput>().text = text;
	}

	// The message of the alert on screen, or null.
	public static string Alert()
	{
		GameObject message = Find("Alert(Clone)/Message");
		return message == null ? null : message.GetComponent<UILabel>().text;
	}

	public static void Close()
	{
		while (Find("Alert(Clone)/Center") != null)
			Tap("Alert(Clone)/Center");
	}
}
