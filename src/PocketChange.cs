using UnityEngine;

/// <summary>
/// The rewards shop, through the platform's control (Android and iOS only).
/// </summary>
public static class PocketChange
{
	public static bool Supported
	{
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool Inited
	{
		get { return PocketChangeControl.instance != null; }
	}

	public static void DisplayNotification()
	{
		if (Inited)
			PocketChangeControl.instance.DisplayNotification();
	}

	public static void OpenShop()
	{
		if (Inited)
			PocketChangeControl.instance.OpenShop();
	}
}
