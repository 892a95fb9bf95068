// Stand-in for the Amazon GameCircle plug-in: a plain sign-in answering for the player that GameCircle.Account names (null: the player has not joined GameCircle).
using UnityEngine;

public static class GameCircle
{
	public static string Account;

	static bool joined;

	public static bool IsJoinedGameCircle
	{
		get { return joined; }
	}

	public static void Initialize()
	{
		joined = Account != null;
		Debug.Log("GameCircle.Initialize: " + (joined ? "joined as " + Account : "not joined"));
	}
}
