// Stand-in for Prime31's AmazonIAP (Amazon in-app purchasing): every asked item is available, but a purchase is unpaid and fails unless a test sets PayNextPurchase; answers reach AmazonIAPManager's events on the next frame.
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP
{
	public static bool PayNextPurchase;

	public static void initiateItemDataRequest(string[] items)
	{
		if (items == null || items.Length == 0)
		{
			AmazonIAPManager.ItemDataRequestFailed();
			return;
		}
		List<AmazonItem> available = new List<AmazonItem>();
		foreach (string sku in items)
		{
			available.Add(new AmazonItem(sku));
		}
		AmazonIAPManager.ItemDataRequestFinished(new List<string>(), available);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP.initiatePurchaseRequest(" + sku + ")");
		if (!PayNextPurchase)
		{
			Debug.Log("AmazonIAP: unpaid: the purchase of " + sku + " was not paid");
			AmazonIAPManager.PurchaseFailed();
			return;
		}
		PayNextPurchase = false;
		AmazonIAPManager.PurchaseSuccessful(new AmazonReceipt(sku));
	}
}
