// Stand-in for Prime31's StoreKitBinding (iOS in-app purchases): payments are allowed and products are listed, but a purchase is unpaid and fails unless a test sets PayNextPurchase; answers reach StoreKitManager's events on the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using Facebook.MiniJSON;
using UnityEngine;

public static class StoreKitBinding
{
	public static bool PayNextPurchase;

	static int transactions;

	public static bool canMakePayments()
	{
		return true;
	}

	public static void requestProductData(string[] productIdentifiers)
	{
		if (productIdentifiers == null || productIdentifiers.Length == 0)
		{
			StoreKitManager.ProductListRequestFailed("no product identifiers");
			return;
		}
		List<StoreKitProduct> products = new List<StoreKitProduct>();
		foreach (string id in productIdentifiers)
		{
			products.Add(new StoreKitProduct(id));
		}
		StoreKitManager.ProductListReceived(products);
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		Debug.Log("StoreKitBinding.purchaseProduct(" + productIdentifier + ", " + quantity + ")");
		if (!PayNextPurchase)
		{
			StoreKitManager.PurchaseFailed("unpaid: the purchase of " + productIdentifier + " was not paid");
			return;
		}
		PayNextPurchase = false;
		transactions++;
		string receipt = Json.Serialize(new Dictionary<string, object> { { "product-id", productIdentifier }, { "quantity", quantity }, { "transaction-id", "standin." + transactions } });
		StoreKitManager.PurchaseSuccessful(new StoreKitTransaction(productIdentifier, Convert.ToBase64String(Encoding.UTF8.GetBytes(receipt)), quantity));
	}

	public static void finishPendingTransactions()
	{
		Debug.Log("StoreKitBinding.finishPendingTransactions");
	}
}
