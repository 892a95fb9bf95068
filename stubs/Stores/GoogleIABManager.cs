// Stand-in for Prime31's GoogleIABManager: the component whose static events carry GoogleIAB's answers, raised on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// billingNotSupportedEvent is never raised here, because GoogleIAB.init always reports billing as
/// supported; the other events fire only from GoogleIAB's calls, through StoreCallbacks.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported()
	{
		StoreCallbacks.Post(() => billingSupportedEvent?.Invoke());
	}

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		StoreCallbacks.Post(() => queryInventorySucceededEvent?.Invoke(purchases, skus));
	}

	internal static void PurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		StoreCallbacks.Post(() => purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, signature));
	}

	internal static void PurchaseSucceeded(GooglePurchase purchase)
	{
		StoreCallbacks.Post(() => purchaseSucceededEvent?.Invoke(purchase));
	}

	internal static void PurchaseFailed(string error)
	{
		StoreCallbacks.Post(() => purchaseFailedEvent?.Invoke(error));
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		StoreCallbacks.Post(() => consumePurchaseSucceededEvent?.Invoke(purchase));
	}

	internal static void ConsumePurchaseFailed(string error)
	{
		StoreCallbacks.Post(() => consumePurchaseFailedEvent?.Invoke(error));
	}
}
