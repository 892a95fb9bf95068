// Stand-in for the Facebook SDK's FB: a plain sign-in answering for the account that FB.Account names (null: the user cancels the login); graph queries are answered from it, dialogs succeed at once and are recorded in Requests and Feeds.
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public static class FB
{
	public static FBAccount Account;
	public static readonly List<Dictionary<string, object>> Requests = new List<Dictionary<string, object>>();
	public static readonly List<Dictionary<string, object>> Feeds = new List<Dictionary<string, object>>();

	static FBAccount user;
	static readonly HashSet<string> granted = new HashSet<string>();

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get { return user != null; }
	}

	public static string UserId
	{
		get { return user != null ? user.Id : ""; }
	}

	internal static FBAccount User
	{
		get { return user; }
	}

	internal static bool Granted(string permission)
	{
		return granted.Contains(permission);
	}

	public static void Reset()
	{
		Account = null;
		user = null;
		granted.Clear();
		IsInitialized = false;
		Requests.Clear();
		Feeds.Clear();
	}

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		FbDebug.Log("Init");
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!IsInitialized)
		{
			Answer(callback, null, "FB.Init() has not been called");
			return;
		}
		if (Account == null)
		{
			FbDebug.Log("Login cancelled by the user");
			Answer(callback, "{\"is_logged_in\":false}", "User cancelled login");
			return;
		}
		user = Account;
		granted.Clear();
		// Every permission in scope is granted, whereas the SDK's login lets the user decline
		// some.
		foreach (string permission in (scope ?? "").Split(','))
		{
			granted.Add(permission.Trim());
		}
		FbDebug.Log("Login as " + user.Name + " (" + user.Id + ")");
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", user.Id } }), null);
	}

	public static void Logout()
	{
		user = null;
		granted.Clear();
	}

	public static void PublishInstall(FacebookDelegate callback)
	{
		// Nothing is sent and the callback gets "true" at once, unlike the SDK, which reports the
		// app install to Facebook.
		Answer(callback, "true", null);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		// The callback runs before API returns, whereas the SDK calls it later, once its web
		// request finishes.
		FBResult result = FBGraph.Answer(query, method, formData);
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void AppRequest(string message, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (user == null)
		{
			Answer(callback, null, "The user is not logged in");
			return;
		}
		List<object> to = new List<object>();
		// Every friend that is not excluded becomes a recipient, up to maxRecipients, whereas the
		// SDK's request dialog lets the user choose.
		foreach (FBAccount friend in user.Friends)
		{
			if ((excludeIds == null || Array.IndexOf(excludeIds, friend.Id) < 0) && (maxRecipients == null || to.Count < maxRecipients))
			{
				to.Add(friend.Id);
			}
		}
		string request = "request." + (Requests.Count + 1);
		Requests.Add(new Dictionary<string, object> { { "request", request }, { "to", to }, { "message", message }, { "title", title }, { "data", data }, { "filters", filters } });
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "request", request }, { "to", to } }), null);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		if (user == null)
		{
			Answer(callback, null, "The user is not logged in");
			return;
		}
		string id = (string.IsNullOrEmpty(toId) ? user.Id : toId) + "_" + (Feeds.Count + 1);
		Feeds.Add(new Dictionary<string, object> { { "id", id }, { "toId", toId }, { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption }, { "linkDescription", linkDescription }, { "picture", picture }, { "mediaSource", mediaSource }, { "actionName", actionName }, { "actionLink", actionLink }, { "reference", reference }, { "properties", properties } });
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "id", id } }), null);
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null)
		{
			callback(new FBResult(text, error, null));
		}
	}
}
