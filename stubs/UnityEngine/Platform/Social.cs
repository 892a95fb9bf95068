// Stand-in for Unity's Social (Unity 4): a plain sign-in answering for the account that Social.accountName names.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Lets the local user sign in at once, calling back on the same thread, whenever accountName
	/// is set, and gives userName and "G:" plus it as id; setting accountName signs the user out
	/// again.
	/// </summary>
	public static class Social
	{
		static readonly StandInUser user = new StandInUser();
		static string account;

		public static string accountName
		{
			get { return account; }
			set
			{
				account = value;
				user.authenticated = false;
			}
		}

		public static ILocalUser localUser
		{
			get { return user; }
		}

		sealed class StandInUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public string userName
			{
				get { return authenticated ? account : null; }
			}

			public string id
			{
				get { return authenticated ? "G:" + account : null; }
			}

			public void Authenticate(Action<bool> callback)
			{
				authenticated = account != null;
				Debug.Log("Social.localUser.Authenticate: " + (authenticated ? account : "no account"));
				if (callback != null)
				{
					callback(authenticated);
				}
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}
