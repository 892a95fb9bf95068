using System;
using System.IO;
using System.Reflection;
using GameCenterUtils.Models;
using Plugins.GameCenter;
using ServerConnection;
using UnityEngine;
using Xunit;

// Accounts, profile backup, purchases and prices against the game servers' stand-in (real HTTP on loopback).
public class OnlineTests : IDisposable
{
	public OnlineTests()
	{
		// As in a fresh run of the game, the first profile upload is not held back by an earlier test's.
		typeof(ServerCommunication).GetField("lastStoretime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -15f);
	}

	public void Dispose()
	{
		Pump(() => false, 10);
		SystemInfo.deviceUniqueIdentifier = "stand-in-device";
		StoreKitBinding.PayNextPurchase = false;
	}

	// Steps frames, letting each frame's requests reach the stand-in, until done or the step count runs out.
	static bool Pump(Func<bool> done, int steps = 300)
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

	static void Boot(string device, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		SystemInfo.deviceUniqueIdentifier = device;
		GameBoot.Start(platform);
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		GameObject network = new GameObject("NetworkManager");
		network.AddComponent<PhotonView>();
		network.AddComponent<NetworkManager>();
		new GameObject("InApp").AddComponent<InApp>();
		Assert.True(ProfileManager.CreateNewProfile("player", true));
		// As GuiManager does on start.
		ServerCommunication.InitializeConnection();
		Assert.True(Pump(() => ServerCommunication.ConnetionOk), "no connection to the stand-in");
	}

	static int Await(Action<Action<int>> subscribe, Action send)
	{
		int? code = null;
		subscribe(c => code = c);
		send();
		Assert.True(Pump(() => code.HasValue), "no answer");
		return code.Value;
	}

	static int Register(string email, string password)
	{
		Action<int> handler = null;
		int code = Await(h => ServerCommunication.LoginResponse += handler = h, () => ServerCommunication.Register(email, password, string.Empty));
		ServerCommunication.LoginResponse -= handler;
		return code;
	}

	static string NewEmail()
	{
		return Guid.NewGuid().ToString("N").Substring(0, 12) + "@mail.example.com";
	}

	[Fact]
	public void AccountRegistersStoresItsProfileAndRestoresItOnAnotherDevice()
	{
		string email = NewEmail();
		Boot("device-a");
		Profile.Current.AddMoney(4321);
		int money = Profile.Current.Money;
		int? stored = null;
		Action<int> onStored = c => stored = c;
		ServerCommunication.ProfileStoredResponse += onStored;
		Assert.Equal(0, Register(email, "secret1"));
		Assert.Equal(1, ServerCommunication.LogedIn);
		Assert.True(Profile.Current.Registered);
		// Logging in uploads the profile.
		Assert.True(Pump(() => stored.HasValue));
		ServerCommunication.ProfileStoredResponse -= onStored;
		Assert.Equal(0, stored.Value);

		// Another device: the e-mail is taken, a wrong password restores nothing, the right one brings the profile back.
		Boot("device-b");
		Assert.Equal(7, Register(email, "other1"));
		Assert.NotEqual(money, (int)Profile.Current.Money);
		Action<int> restored = null;
		Assert.Equal(12, Await(h => ProfileManager.SwitchUser(restored = h, email, "wrong1", string.Empty), () => { }));
		ServerCommunication.RestoreProfileResponse -= restored;
		Assert.NotEqual(email, Profile.Current.Email);

		Assert.Equal(0, Await(h => ProfileManager.SwitchUser(restored = h, email, "secret1", string.Empty), () => { }));
		ServerCommunication.RestoreProfileResponse -= restored;
		Assert.Equal(email, Profile.Current.Email);
		Assert.Equal(money, (int)Profile.Current.Money);
		Assert.False(string.IsNullOrEmpty(Profile.Current.ProfileId));

		// The restored profile logs in with the credentials it carries.
		Action<int> login = null;
		Assert.Equal(0, Await(h => ServerCommunication.LoginResponse += login = h, () => ServerCommunication.LogIn(Profile.Current.Email, Profile.Current.Password)));
		ServerCommunication.LoginResponse -= login;
		Pump(() => false, 10);
		Assert.Equal(1, ServerCommunication.LogedIn);
	}

	[Fact]
	public void PurchaseGrantsNothingToAGuestNorOnAReceiptTheServerRefuses()
	{
		Boot("device-ios", RuntimePlatform.IPhonePlayer);
		Assert.True(Pump(() => InApp.CanMakePurchase()));
		string bundle = Product.GetPackBundleId(PackName.Pack5000);
		int money = Profile.Current.Money;
		StoreKitBinding.PayNextPurchase = true;

		// A guest is refused before the store is asked.
		InApp.Purchase(bundle);
		Pump(() => false, 5);
		Assert.True(StoreKitBinding.PayNextPurchase);

		// Logged in, the store takes the payment, the server refuses the receipt: nothing is granted.
		Assert.Equal(0, Register(NewEmail(), "secret1"));
		int? error = null;
		Action<int, int, string> onVerified = (e, status, bid) => error = e;
		ServerCommunication.VerificationEnd += onVerified;
		InApp.Purchase(bundle);
		Assert.True(Pump(() => error.HasValue));
		ServerCommunication.VerificationEnd -= onVerified;
		Assert.False(StoreKitBinding.PayNextPurchase);
		Assert.Equal(22, error.Value);
		Pump(() => false, 5);
		Assert.Equal(money, (int)Profile.Current.Money);
		Assert.False(ServerCommunication.WaitingReceiptVerificationAnswer);
	}

	[Fact]
	public void PriceListSetsThePackPrices()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "packs.xml"), "ok\n<root><packs><pack id=\"Pack25000\" cost=\"1.49\" discount=\"true\" /><pack id=\"PackNovice\" cost=\"\" /></packs></root>");
		File.WriteAllText(Path.Combine(data, "news.xml"), "<root><news /></root>");
		GameServer.Server prices = new GameServer.Server(0, data);
		prices.Start();
		float cost = PriceManager.GetPackCost(PackName.Pack25000), novice = PriceManager.GetPackCost(PackName.PackNovice);
		bool discount = PriceManager.IsPackDiscount(PackName.Pack25000);
		try
		{
			GameBoot.Start();
			ServerSettings.Address = prices.Url;
			GameObject go = new GameObject("PackageCostUpdate");
			go.AddComponent<PackageCostUpdate>();
			Assert.True(Pump(() => go.GetComponent<PackageCostUpdate>() == null));
			Assert.Equal(1.49f, PriceManager.GetPackCost(PackName.Pack25000));
			Assert.True(PriceManager.IsPackDiscount(PackName.Pack25000));
			// A row without a price is skipped; the news are asked for next.
			Assert.Equal(novice, PriceManager.GetPackCost(PackName.PackNovice));
			Assert.NotNull(go.GetComponent<NewsLoader>());
			Assert.True(Pump(() => go.GetComponent<NewsLoader>() == null));
		}
		finally
		{
			PriceManager.SetPackCost(PackName.Pack25000, cost, discount);
			ServerSettings.Address = GameBoot.ServerUrl;
			prices.Stop();
		}
	}

	[Fact]
	public void FriendCentreFindsAPlayerBefriendsAndChatsWithHim()
	{
		Boot("device-gc");
		Engine.Run(40);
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
			Profile.Current.GameCenterProfileName = name;
			DefenceGameCenterManager.CreateUser();
			Assert.True(Pump(() => created && friend != null && DefenceGameCenterManager.CurrentUser != null));
			Assert.Equal(name, DefenceGameCenterManager.CurrentUser.Name);

			DefenceGameCenterManager.FindUsers(friendName);
			Assert.True(Pump(() => DefenceGameCenterManager.FoundedUsers.Exists(u => u.Id == friend.Id)));
			DefenceGameCenterManager.SendFriendRequest(friend.Id);
			Assert.True(Pump(() => !GameCenterRequests.IsLoading));
			GameCenterRequests.AcceptAllFrendRequests(friend.Id, (sender, result) => accepted = true);
			Assert.True(Pump(() => accepted));
			DefenceGameCenterManager.LoadFriends();
			Assert.True(Pump(() => DefenceGameCenterManager.Friends.Exists(u => u.Id == friend.Id)));

			DefenceGameCenterManager.SendMessage(friend.Id, "hi");
			Assert.True(Pump(() => sent));
			DefenceGameCenterManager.LoadMessagesForUser(friend.Id);
			Assert.True(Pump(() => chat));
			Assert.Contains(DefenceGameCenterManager.ChatMessages, m => m.Text == "hi" && m.ToUserId == friend.Id && m.MessageType == MessageType.Message);
		}
		finally
		{
			DefenceGameCenterManager.OnUserCreated -= onCreated;
			DefenceGameCenterManager.OnMessageSend -= onSent;
			DefenceGameCenterManager.OnChatMessagesLoaded -= onChat;
			DefenceGameCenterManager.CurrentUser = null;
		}
	}
}
