// Stand-in for the game server (decontr.ashx?cc=<op>): accounts, sessions and stored profiles in memory. Protected fields
// and bodies are Base64 of a char-wise XOR with the session key that the client got from `kr`, that key itself XORed with
// the handshake key that the client holds. Receipt verification always refuses, as a billing stand-in does.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace GameServer
{
	class Accounts
	{
		const string HandShakeKey = "HANDSHAKE_KEY_PLACEHOLDER";
		const string ReceiptRefused = "error: code-022 Status:21003;";

		class Account
		{
			public string Email, Password, FacebookId;
			public readonly List<StoredProfile> Profiles = new List<StoredProfile>();
			public StoredProfile Latest;
			public readonly HashSet<string> DevicesUpToDate = new HashSet<string>();
		}

		class StoredProfile
		{
			public int Id;
			public string DeviceId, Xml;
		}

		readonly List<Account> accounts = new List<Account>();
		readonly Dictionary<string, KeyValuePair<Account, string>> sessions = new Dictionary<string, KeyValuePair<Account, string>>();
		readonly Random random = new Random();
		int profileIds;

		public string Answer(string op, Dictionary<string, string> q, string body)
		{
			switch (op)
			{
				case "ic":
					return "ok";
				case "kr":
					return Convert.ToBase64String(Encoding.UTF8.GetBytes(EncDec(NewKey(), HandShakeKey)));
				case "ursec":
					string key = Key(q);
					return RegisterLogIn(Field(q, "email", key), Field(q, "pass", key), Field(q, "fbid", key), Server.Get(q, "did"), Server.Get(q, "l") == "1");
				case "ur":
					return RegisterLogIn(Server.Get(q, "email"), Server.Get(q, "pass"), "", Server.Get(q, "did"), Server.Get(q, "l") == "1");
				case "rpsec":
					return Restore(q);
				case "nr":
					return NeedToRestore(q);
				case "sp":
					return StoreProfile(q, body);
				case "fp":
					return Find(Server.Get(q, "email"), "") != null ? "ok" : Error(13);
				case "gp":
					return AllProfiles(q);
				case "lnkfb":
					return LinkFacebook(q);
				case "sap":
				case "vr":
				case "samzp":
					return ReceiptRefused;
				default:
					return "error: code-000 unknown operation " + op;
			}
		}

		string RegisterLogIn(string email, string password, string facebookId, string deviceId, bool login)
		{
			Account account;
			if (login)
			{
				account = Find(email, facebookId);
				if (account == null)
					return Error(email.Length > 0 ? 13 : 19);
				if (email.Length > 0 && account.Password != password)
					return Error(12);
			}
			else
			{
				if (email.Length == 0 || password.Length == 0)
					return Error(12);
				if (Find(email, "") != null)
					return Error(7);
				if (facebookId.Length > 0 && Find("", facebookId) != null)
					return Error(34);
				account = new Account { Email = email, Password = password, FacebookId = facebookId };
				accounts.Add(account);
			}
			string sessionId = Guid.NewGuid().ToString("N");
			sessions[sessionId] = new KeyValuePair<Account, string>(account, deviceId);
			return sessionId + ";" + account.Email;
		}

		string Restore(Dictionary<string, string> q)
		{
			string key = Key(q);
			string email = Field(q, "email", key);
			Account account = Find(email, Field(q, "fbid", key));
			if (account == null)
				return Error(19);
			if (email.Length > 0 && account.Password != Field(q, "pass", key))
				return Error(12);
			string deviceId = Server.Get(q, "did");
			bool otherDevice = Server.Get(q, "ad") == "1";
			StoredProfile profile = otherDevice ? account.Profiles.Find(p => p.DeviceId == deviceId) ?? account.Latest : account.Latest;
			if (profile == null)
				return Error(21);
			if (profile == account.Latest)
				account.DevicesUpToDate.Add(deviceId);
			string replyKey = NewKey();
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(EncDec(replyKey, HandShakeKey))) + ";"
				+ Convert.ToBase64String(Encoding.UTF8.GetBytes(EncDec(profile.Xml, replyKey))) + ";" + profile.Id;
		}

		string NeedToRestore(Dictionary<string, string> q)
		{
			KeyValuePair<Account, string> session;
			Account account = sessions.TryGetValue(Server.Get(q, "sid"), out session) ? session.Key : Find(Server.Get(q, "email"), Server.Get(q, "fbid"));
			bool newer = account != null && account.Latest != null && !account.DevicesUpToDate.Contains(Server.Get(q, "did"));
			return newer ? "True" : "False";
		}

		string StoreProfile(Dictionary<string, string> q, string body)
		{
			KeyValuePair<Account, string> session;
			if (!sessions.TryGetValue(Server.Get(q, "sid"), out session))
				return Error(9);
			Account account = session.Key;
			string deviceId = Server.Get(q, "did");
			StoredProfile profile = account.Profiles.Find(p => p.DeviceId == deviceId);
			if (profile == null)
			{
				profile = new StoredProfile { Id = ++profileIds, DeviceId = deviceId };
				account.Profiles.Add(profile);
			}
			profile.Xml = EncDec(Encoding.UTF8.GetString(Convert.FromBase64String(body)), Key(q));
			account.Latest = profile;
			account.DevicesUpToDate.Clear();
			account.DevicesUpToDate.Add(deviceId);
			return "ok";
		}

		string AllProfiles(Dictionary<string, string> q)
		{
			KeyValuePair<Account, string> session;
			if (!sessions.TryGetValue(Server.Get(q, "sid"), out session))
				return Error(9);
			StringBuilder rows = new StringBuilder();
			foreach (StoredProfile profile in session.Key.Profiles)
			{
				XmlElement root = null;
				try
				{
					XmlDocument document = new XmlDocument();
					document.LoadXml(profile.Xml);
					root = document.DocumentElement;
				}
				catch (XmlException)
				{
				}
				rows.Append(profile.Id + "#" + profile.DeviceId + "#" + Attribute(root, "name") + "#" + Attribute(root, "money") + "#" + Attribute(root, "exp") + ";");
			}
			return rows.ToString();
		}

		string LinkFacebook(Dictionary<string, string> q)
		{
			string key = Key(q);
			string facebookId = Field(q, "fbid", key);
			KeyValuePair<Account, string> session;
			Account account = sessions.TryGetValue(Server.Get(q, "sid"), out session) ? session.Key : Find(Field(q, "email", key), "");
			if (account == null)
				return Error(9);
			if (account.FacebookId == facebookId)
				return Error(33) + ";" + facebookId;
			if (Find("", facebookId) != null)
				return Error(34);
			account.FacebookId = facebookId;
			return "ok;" + facebookId;
		}

		Account Find(string email, string facebookId)
		{
			if (email.Length > 0)
				return accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
			if (facebookId.Length > 0)
				return accounts.Find(a => a.FacebookId == facebookId);
			return null;
		}

		static string Attribute(XmlElement element, string name)
		{
			return element != null ? element.GetAttribute(name) : "";
		}

		static string Error(int code)
		{
			return "error: code-" + code.ToString("000");
		}

		string NewKey()
		{
			const string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			char[] key = new char[16];
			for (int i = 0; i < key.Length; i++)
				key[i] = letters[random.Next(letters.Length)];
			return new string(key);
		}

		static string Key(Dictionary<string, string> q)
		{
			return EncDec(Encoding.UTF8.GetString(Convert.FromBase64String(Server.Get(q, "key"))), HandShakeKey);
		}

		static string Field(Dictionary<string, string> q, string name, string key)
		{
			return EncDec(Encoding.UTF8.GetString(Convert.FromBase64String(Server.Get(q, name))), key);
		}

		/// <summary>The protocol's XOR with a repeating key; a result char 0 keeps the input char.</summary>
		static string EncDec(string text, string key)
		{
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = (char)(text[i] ^ key[i % key.Length]);
				result.Append(c == '\0' ? text[i] : c);
			}
			return result.ToString();
		}
	}
}
