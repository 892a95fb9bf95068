// Stand-in for the friend centre (User/... and Message/...): users, friendships and messages in memory, answered as the
// JSON that the game's models read: a user {"Id","Name","IsOnline"}, a message {"Id","MessageType","SentUserId",
// "ToUserId","Title","Text"}, lists as arrays, and a failure as {"Error": text}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	class FriendCentre
	{
		class User
		{
			public int Id;
			public string Name, Application, FacebookId;
			public int ProfileId;
		}

		class Friendship
		{
			public int From, To;
			public bool Accepted;
		}

		class Message
		{
			public int Id, SentUserId, ToUserId;
			public string MessageType, Title, Text;
			public bool Delivered;
		}

		readonly List<User> users = new List<User>();
		readonly List<Friendship> friendships = new List<Friendship>();
		readonly List<Message> messages = new List<Message>();
		int messageIds;

		public string Answer(string method, Dictionary<string, string> q)
		{
			int userId = Int(q, "userId");
			int friendId = Int(q, "friendId");
			switch (method)
			{
				case "User/InitializeUser":
					User known = users.Find(u => u.Name == Server.Get(q, "name"));
					return known != null ? ToJson(known) : Error("User not found");
				case "User/GetOrCreateUser":
					return GetOrCreateUser(q);
				case "User/SearchUsersBySomeText":
					string text = Server.Get(q, "text");
					return ToJson(users.Where(u => u.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
				case "User/GetFrends":
					return ToJson(friendships.Where(f => f.Accepted && (f.From == userId || f.To == userId)).Select(f => UserById(f.From == userId ? f.To : f.From)));
				case "User/GetFrendRequests":
					return ToJson(friendships.Where(f => !f.Accepted && f.To == userId).Select(f => UserById(f.From)));
				case "User/SendAddToFrendsRequest":
					if (UserById(friendId) == null || friendId == userId)
						return Error("User not found");
					if (!friendships.Exists(f => (f.From == userId && f.To == friendId) || (f.From == friendId && f.To == userId)))
						friendships.Add(new Friendship { From = userId, To = friendId });
					return "{}";
				case "User/AcceptFrendsRequest":
				case "User/AcceptAllFrendRequests":
					foreach (Friendship f in friendships.Where(f => !f.Accepted && f.To == userId && (friendId == 0 || f.From == friendId)))
						f.Accepted = true;
					return "{}";
				case "User/RejectFrendsRequest":
				case "User/RejectAllFrendRequests":
					friendships.RemoveAll(f => !f.Accepted && f.To == userId && (friendId == 0 || f.From == friendId));
					return "{}";
				case "Message/GetUserMessages":
					return ToJson(messages.Where(m => m.ToUserId == userId && !m.Delivered));
				case "Message/SendMessage":
					Message message = new Message
					{
						Id = ++messageIds, SentUserId = Int(q, "fromUserId"), ToUserId = Int(q, "toUserId"),
						MessageType = Server.Get(q, "messageType"), Title = Server.Get(q, "title"), Text = Server.Get(q, "text")
					};
					messages.Add(message);
					return ToJson(message);
				case "Message/MarkMessagesAsDelivered":
					HashSet<string> ids = new HashSet<string>(Server.Get(q, "ids").Split(','));
					foreach (Message m in messages.Where(m => m.ToUserId == userId && ids.Contains(m.Id.ToString())))
						m.Delivered = true;
					return "{}";
				default:
					return Error("Unknown method " + method);
			}
		}

		string GetOrCreateUser(Dictionary<string, string> q)
		{
			string name = Server.Get(q, "name");
			int profileId = Int(q, "userProfileId");
			User user = profileId != 0 ? users.Find(u => u.ProfileId == profileId) : null;
			User named = users.Find(u => u.Name == name);
			if (named != null && named != user)
				return Error("User already exist");
			if (user == null)
			{
				user = new User { Id = users.Count + 1, ProfileId = profileId };
				users.Add(user);
			}
			user.Name = name;
			user.FacebookId = Server.Get(q, "facebookId");
			return ToJson(user);
		}

		User UserById(int id)
		{
			return users.Find(u => u.Id == id);
		}

		static string ToJson(User user)
		{
			return JsonSerializer.Serialize(UserJson(user));
		}

		static string ToJson(IEnumerable<User> list)
		{
			return JsonSerializer.Serialize(list.Select(UserJson));
		}

		static object UserJson(User user)
		{
			return new { user.Id, user.Name, IsOnline = true };
		}

		static string ToJson(Message message)
		{
			return JsonSerializer.Serialize(MessageJson(message));
		}

		static string ToJson(IEnumerable<Message> list)
		{
			return JsonSerializer.Serialize(list.Select(MessageJson));
		}

		static object MessageJson(Message m)
		{
			return new { m.Id, m.MessageType, m.SentUserId, m.ToUserId, m.Title, m.Text };
		}

		static string Error(string text)
		{
			return JsonSerializer.Serialize(new { Error = text });
		}

		static int Int(Dictionary<string, string> q, string name)
		{
			int value;
			return int.TryParse(Server.Get(q, name), out value) ? value : 0;
		}
	}
}
