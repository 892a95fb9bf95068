// Stand-in for Prime31's GoogleIAB (Google Play billing v3) and the old v2 IABAndroid: billing is supported, but a purchase is unpaid and fails unless a test sets PayNextPurchase; answers reach GoogleIABManager's events on the next frame.
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Owned purchases are kept in a static list in this process with no store behind them; Reset
/// empties it and puts PayNextPurchase, initialized and autoVerify back to their starting values.
/// </summary>
public static class GoogleIAB
{
	public static bool PayNextPurchase;

	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
	static bool initialized;
	static bool autoVerify = true;
	static int orders;

	public static void Reset()
	{
		PayNextPurchase = false;
		owned.Clear();
		initialized = false;
		autoVerify = true;
	}

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		initialized = true;
		GoogleIABManager.BillingSupported();
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		autoVerify = shouldVerify;
	}

	public static void enableLogging(bool shouldEnable)
	{
		Debug.Log("GoogleIAB.enableLogging(" + shouldEnable + ")");
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus ?? new string[0])
		{
			infos.Add(new GoogleSkuInfo(sku));
		}
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + ")");
		string error = !initialized ? "billing is not initialized" : owned.Exists(p => p.productId == sku) ? "item already owned: " + sku : !PayNextPurchase ? "unpaid: the purchase of " + sku + " was not paid" : null;
		if (error != null)
		{
			GoogleIABManager.PurchaseFailed(error);
			return;
		}
		PayNextPurchase = false;
		orders++;
		Dictionary<string, object> data = new Dictionary<string, object> { { "orderId", "standin." + orders }, { "productId", sku }, { "purchaseState", 0 }, { "developerPayload", developerPayload }, { "purchaseToken", "token." + orders } };
		GooglePurchase purchase = new GooglePurchase(data);
		owned.Add(purchase);
		if (!autoVerify)
		{
			// The signature is empty here, where Google Play supplies one signed with the app's
			// key.
			GoogleIABManager.PurchaseCompleteAwaitingVerification(Json.Serialize(data), "");
		}
		GoogleIABManager.PurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		int index = owned.FindIndex(p => p.productId == sku);
		if (index < 0)
		{
			GoogleIABManager.ConsumePurchaseFailed("item not owned: " + sku);
			return;
		}
		GooglePurchase purchase = owned[index];
		owned.RemoveAt(index);
		GoogleIABManager.ConsumePurchaseSucceeded(purchase);
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus ?? new string[0])
		{
			consumeProduct(sku);
		}
	}
}

public static class IABAndroid
{
	public static void startCheckBillingAvailableRequest()
	{
		Debug.Log("IABAndroid.startCheckBillingAvailableRequest: the v2 billing plug-in is not here");
	}
}
