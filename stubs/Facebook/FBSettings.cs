// Stand-in for the Facebook SDK's FBSettings, FbDebug and HttpMethod: the app id as a host setting, the SDK's log on Debug.
using UnityEngine;

public static class FBSettings
{
	public static string AppId = "";
}

public static class FbDebug
{
	public static void Log(string message)
	{
		Debug.Log("FB: " + message);
	}

	public static void Error(string message)
	{
		Debug.LogError("FB: " + message);
	}
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
