// Stand-in for Prime31's StoreKitManager: the component whose static events carry StoreKitBinding's answers, raised on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// purchaseCancelledEvent is never raised here, so a purchase always ends as successful or failed.
/// </summary>
public class StoreKitManager : MonoBehaviour
{
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;

	internal static void ProductListReceived(List<StoreKitProduct> products)
	{
		StoreCallbacks.Post(() => productListReceivedEvent?.Invoke(products));
	}

	internal static void ProductListRequestFailed(string error)
	{
		StoreCallbacks.Post(() => productListRequestFailedEvent?.Invoke(error));
	}

	internal static void PurchaseSuccessful(StoreKitTransaction transaction)
	{
		StoreCallbacks.Post(() => purchaseSuccessfulEvent?.Invoke(transaction));
	}

	internal static void PurchaseFailed(string error)
	{
		StoreCallbacks.Post(() => purchaseFailedEvent?.Invoke(error));
	}
}
