// Stand-in for the PocketChange rewards SDK's iOS binding: the shop and notification are only counted, granted rewards are recorded in Grants.
using System.Collections.Generic;
using UnityEngine;

public static class PocketChangeIos
{
	public static readonly List<KeyValuePair<string, int>> Grants = new List<KeyValuePair<string, int>>();
	public static int ShopOpened;
	public static int NotificationsShown;

	public static void OpenShop()
	{
		ShopOpened++;
		Debug.Log("PocketChangeIos.OpenShop");
	}

	public static void DisplayNotification()
	{
		NotificationsShown++;
		Debug.Log("PocketChangeIos.DisplayNotification");
	}

	public static void GrantReward(string id, int count)
	{
		Grants.Add(new KeyValuePair<string, int>(id, count));
		Debug.Log("PocketChangeIos.GrantReward(" + id + ", " + count + ")");
	}
}
