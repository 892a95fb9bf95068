// Stand-in for Prime31's AmazonIAPManager: the component whose static events carry AmazonIAP's answers, raised on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// onSdkAvailableEvent and onGetUserIdResponseEvent are never raised here; the other four fire only
/// from AmazonIAP's calls, through StoreCallbacks.
/// </summary>
public class AmazonIAPManager : MonoBehaviour
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	internal static void ItemDataRequestFailed()
	{
		StoreCallbacks.Post(() => itemDataRequestFailedEvent?.Invoke());
	}

	internal static void ItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		StoreCallbacks.Post(() => itemDataRequestFinishedEvent?.Invoke(unavailableSkus, items));
	}

	internal static void PurchaseFailed()
	{
		StoreCallbacks.Post(() => purchaseFailedEvent?.Invoke());
	}

	internal static void PurchaseSuccessful(AmazonReceipt receipt)
	{
		StoreCallbacks.Post(() => purchaseSuccessfulEvent?.Invoke(receipt));
	}
}
