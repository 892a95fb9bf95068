/*
 * Static bridge from C# to a Java proxy class on Android. Each method opens an AndroidJavaClass
 * handle for PROXY_CLASS_NAME, invokes one static Java method by name, and disposes the handle
 * when its using block ends. No login or user state is kept on the C# side, so IsReady, GetUserId
 * and GetUserName report whatever the Java class holds at the moment of the call. Achievements and
 * leaderboards are addressed by string ids, translated here from the AchievementName enum or read
 * from the two leaderboard fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class GooglePlay 
{
	/// <summary>
	/// Fully qualified Java class name; every method looks the class up by this name, so it must
	/// match the Java class packaged in the Android build.
	/// </summary>
	const string PROXY_CLASS_NAME = "com.fenlezo.google.GooglePlay";
	
	/// <summary>
	/// Forwards gameObjectListener unchanged as the only argument of the Java login method.
	/// </summary>
	public static void Login(string gameObjectListener)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("login", gameObjectListener);
		}
	}
	
	public static void ShowAchievements() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("showAchievements");
		}
	}
	
	public static void ShowLeaderboards() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("showScores");
		}
	}
	
	/// <summary>
	/// Kills go to the frags leaderboard id; the value is passed as a 64-bit long alongside the id
	/// string.
	/// </summary>
	public static void PostScoreKills(long kills)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("postScore", leaderboardFrags, kills);
		}
	}
	
	/// <summary>
	/// Same postScore call as PostScoreKills, but aimed at the victories leaderboard id.
	/// </summary>
	public static void PostScoreVictories(long v) 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("postScore", leaderboardVictories, v);
		}
	}
	
	/// <summary>
	/// Translates each AchievementName into the id string sent to Java; any enum value missing from
	/// this table is dropped by AddAchievement.
	/// </summary>
	static readonly Dictionary<AchievementName, string> mapping = new Dictionary<AchievementName, string> {
		{ AchievementName.Alto, "ACHIEVEMENT_ID_ALTO" },
		{ AchievementName.Antiaircrafter, "ACHIEVEMENT_ID_ANTIAIRCRAFTER" },
		{ AchievementName.Antitank, "ACHIEVEMENT_ID_ANTITANK" },
		{ AchievementName.Beginner, "ACHIEVEMENT_ID_BEGINNER" },
		{ AchievementName.Butcher, "ACHIEVEMENT_ID_BUTCHER" },
		{ AchievementName.Cannoneer, "ACHIEVEMENT_ID_CANNONEER" },
		{ AchievementName.Death, "ACHIEVEMENT_ID_DEATH" },
		{ AchievementName.Debris, "ACHIEVEMENT_ID_DEBRIS" },
		{ AchievementName.Deffender, "ACHIEVEMENT_ID_DEFFENDER" },
		{ AchievementName.Engineer, "ACHIEVEMENT_ID_ENGINEER" },
		{ AchievementName.Fabler, "ACHIEVEMENT_ID_FABLER" },
		{ AchievementName.Financier, "ACHIEVEMENT_ID_FINANCIER" },
		{ AchievementName.Gigant, "ACHIEVEMENT_ID_GIGANT" },
		{ AchievementName.Hammerer, "ACHIEVEMENT_ID_HAMMERER" },
		{ AchievementName.Incredible, "ACHIEVEMENT_ID_INCREDIBLE" },
		{ AchievementName.Killer, "ACHIEVEMENT_ID_KILLER" },
		{ AchievementName.Lieutenant, "ACHIEVEMENT_ID_LIEUTENANT" },
		{ AchievementName.Marine, "ACHIEVEMENT_ID_MARINE" },
		{ AchievementName.Messenger, "ACHIEVEMENT_ID_MESSENGER" },
		{ AchievementName.Pirate, "ACHIEVEMENT_ID_PIRATE" },
		{ AchievementName.PLasma, "ACHIEVEMENT_ID_PLASMA" },
		{ AchievementName.Savage, "ACHIEVEMENT_ID_SAVAGE" },
		{ AchievementName.Selden, "ACHIEVEMENT_ID_SELDEN" },
		{ AchievementName.Shooter, "ACHIEVEMENT_ID_SHOOTER" },
		{ AchievementName.Sniper, "ACHIEVEMENT_ID_SNIPER" },
		{ AchievementName.Ufologist, "ACHIEVEMENT_ID_UFOLOGIST" },
		{ AchievementName.Vampire, "ACHIEVEMENT_ID_VAMPIRE" },
		{ AchievementName.Welcome, "ACHIEVEMENT_ID_WELCOME" },
	};
	
	/// <summary>
	/// Passed as the first postScore argument; these are static but not readonly, so they can be
	/// reassigned at runtime.
	/// </summary>
	static string leaderboardVictories = "LEADERBOARD_ID_VICTORIES";
	static string leaderboardFrags = "LEADERBOARD_ID_FRAGS";
	
	public static void AddAchievement (AchievementName id)
	{
		// With this guard an unmapped achievement makes no Java call and logs nothing.
		if (mapping.ContainsKey(id)) 
		{
			using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
			{
				jc.CallStatic("addAchievement", mapping[id]);
			}
		}
	}
	
	public static string GetUserId() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			return jc.CallStatic<string>("getUserId");
		}
	}
	
	public static string GetUserName() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			return jc.CallStatic<string>("getUserName");
		}
	}
	
	public static void Shutdown()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			jc.CallStatic("shutdown");
		}
	}
	
	/// <summary>
	/// Not cached on this side; each call crosses into Java again.
	/// </summary>
	public static bool IsReady()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass (PROXY_CLASS_NAME))
		{
			return jc.CallStatic<bool>("isReady");
		}
	}
}
