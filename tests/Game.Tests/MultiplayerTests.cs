using System;
using GameCenterUtils.Models;
using Plugins.GameCenter;
using UnityEngine;
using Xunit;

// The friend centre and two-player games from the booted menu: its NetworkManager runs the friend
// service's requests and Photon.
public class MultiplayerTests : IDisposable
{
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
			Assert.True(Online.Pump(() => created && friend != null && DefenceGameCenterManager.CurrentUser != null));
			Assert.Equal(name, DefenceGameCenterManager.CurrentUser.Name);

			DefenceGameCenterManager.FindUsers(friendName);
			Assert.True(Online.Pump(() => DefenceGameCenterManager.FoundedUsers.Exists(u => u.Id == friend.Id)));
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
			Assert.Contains(DefenceGameCenterManager.ChatMessages, m => m.Text == "hi" && m.ToUserId == friend.Id && m.MessageType == MessageType.Message);
		}
		finally
		{
			DefenceGameCenterManager.OnUserCreated -= onCreated;
			DefenceGameCenterManager.OnMessageSend -= onSent;
			DefenceGameCenterManager.OnChatMessagesLoaded -= onChat;
		}
	}
}
