/*
 * Runs in-app purchases on iOS through the StoreKit plug-in. On Awake it checks whether payments
 * are allowed and, if so, requests product data for every PackName; the product list reply then
 * marks the products loaded. A purchase reaches StoreKit only when no receipt check is pending and
 * the id is among the loaded products. StoreKit's success sends the receipt to the server, and the
 * server's answer raises success or failure and finishes pending transactions.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;
using ServerConnection;
using UnityEngine;

public class InAppManagerIOS : InAppManagerBase
{
	private void Awake()
	{
		gameObject.AddComponent<StoreKitManager>();
		Init(null);
	}

	private void OnEnable()
	{
		StoreKitManager.productListReceivedEvent += StoreKitManager_productListReceivedEvent;
		StoreKitManager.productListRequestFailedEvent += StoreKitManager_productListRequestFailedEvent;
		StoreKitManager.purchaseSuccessfulEvent += StoreKitManager_purchaseSuccessfulEvent;
		StoreKitManager.purchaseFailedEvent += StoreKitManager_purchaseFailedEvent;
		StoreKitManager.purchaseCancelledEvent += StoreKitManager_purchaseCancelledEvent;
	}

	private void OnDisable()
	{
		StoreKitManager.productListReceivedEvent -= StoreKitManager_productListReceivedEvent;
		StoreKitManager.productListRequestFailedEvent -= StoreKitManager_productListRequestFailedEvent;
		StoreKitManager.purchaseSuccessfulEvent -= StoreKitManager_purchaseSuccessfulEvent;
		StoreKitManager.purchaseFailedEvent -= StoreKitManager_purchaseFailedEvent;
		StoreKitManager.purchaseCancelledEvent -= StoreKitManager_purchaseCancelledEvent;
		// Also dropped here, since a purchase may still be waiting for server verification when
		// the object is disabled.
		ServerCommunication.VerificationEnd -= ServerCommunication_OnVerificationEnd;
	}

	protected override void Init(string initData)
	{
		// LoadProducts receives the payments flag, and CanMakePurchasesChanged is raised after it
		// runs.
		RequestCanMakePurchases(LoadProducts);
	}

	protected override void RequestCanMakePurchases(Action<bool> callback)
	{
		canMakePurchases = StoreKitBinding.canMakePayments();
		// The callback runs before the event, so listeners find availabalePurchases already set,
		// or null.
		callback(canMakePurchases);
		RaiseCanMakePurchasesChangedEvent(canMakePurchases);
	}

	protected override void LoadProducts(bool canMakePurchases)
	{
		if (canMakePurchases)
		{
			availabalePurchases = new List<Product>();
			foreach (PackName pack in Enum.GetValues(typeof(PackName)))
			{
				// One product per PackName, looked up by the bundle id of that pack.
				availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(pack)));
			}
			// inAppProductsLoaded stays false until the product list event arrives.
			StoreKitBinding.requestProductData(availabalePurchases.ToStringArray());
		}
		else
		{
			availabalePurchases = null;
		}
	}

	public override void PurchaseProduct(string productId)
	{
		bool contains = availabalePurchases != null && availabalePurchases.Contains(productId);

		// While a receipt is being verified, a new purchase is refused with an alert and a failed
		// event carrying the product id.
		if (ServerCommunication.WaitingReceiptVerificationAnswer)
		{
			GuiManager.ShowAlert("error", "cant_process_inapp_verification_in_progress");
			RaiseOnPurchaseFailedEvent(productId);
		}
		else if (canMakePurchases && inAppProductsLoaded && contains)
		{
			StoreKitBinding.purchaseProduct(productId, 1);
		}
		else
		{
			// The warning names each unmet condition.
			Debug.LogWarning("Warning: Can't process purchase product cause: "
				+ (canMakePurchases ? string.Empty : " Making purchases not available. ")
				+ (inAppProductsLoaded ? string.Empty : " No InApps products were loaded. ")
				+ (contains ? string.Empty : " Bundle \"" + productId + "\"id not found in loaded products. "));
			RaiseOnPurchaseFailedEvent(productId);
		}
	}

	public override void RestoreTransactions()
	{
		Debug.LogError("Error: restore transaction not supported");
	}

	private void StoreKitManager_productListReceivedEvent(List<StoreKitProduct> products)
	{
		if (availabalePurchases != null)
		{
			// A nonzero count is only logged, and the products count as loaded either way.
			int unknown = availabalePurchases.ContainsDiffs(products);
			if (unknown > 0)
			{
				Debug.LogWarning("Warning: " + unknown + " store products are not in the game's list");
			}
			// Set only when the game's list exists, that is, when payments were allowed.
			inAppProductsLoaded = true;
		}
	}

	private void StoreKitManager_productListRequestFailedEvent(string error)
	{
		Debug.Log("Product list request failed: " + error);
		inAppProductsLoaded = false;
	}

	private void StoreKitManager_purchaseSuccessfulEvent(StoreKitTransaction transaction)
	{
		// Nothing is granted here: only the server's verification of the receipt grants the product.
		ServerCommunication.VerificationEnd -= ServerCommunication_OnVerificationEnd;
		ServerCommunication.VerificationEnd += ServerCommunication_OnVerificationEnd;
		ServerCommunication.ValidateIOSReceipt(Version.IsDebug, transaction.base64EncodedTransactionReceipt);
	}

	private void StoreKitManager_purchaseFailedEvent(string error)
	{
		Debug.Log("Purchase failed: " + error);
		RaiseOnPurchaseFailedEvent(error);
	}

	private void StoreKitManager_purchaseCancelledEvent(string error)
	{
		Debug.Log("Purchase cancelled: " + error);
		RaiseOnPurchaseCancelledEvent(error);
	}

	private void ServerCommunication_OnVerificationEnd(int errorCode, int successStatus, string productId)
	{
		// One-shot: each answer unsubscribes the handler.
		ServerCommunication.VerificationEnd -= ServerCommunication_OnVerificationEnd;
		// Success needs both codes to be zero and a product id to be present; otherwise the failed
		// event gets a text holding both codes.
		if (errorCode == 0 && successStatus == 0 && !string.IsNullOrEmpty(productId))
		{
			RaiseOnPurchaseSuccesEvent(productId);
		}
		else
		{
			RaiseOnPurchaseFailedEvent(productId + " not verified: errorCode:" + errorCode + "; success status:" + successStatus);
			Analytics.LogEvent("In-app on " + Application.platform,
				"receipt verification failed",
				"Error code:" + errorCode + "; success status:" + successStatus,
				0);
		}

		// A zero errorCode with a nonzero successStatus raises the failure without this alert.
		if (errorCode != 0)
		{
			GuiManager.ShowPurchaseVerificationErrorAlert(errorCode, successStatus);
		}

		// Reached in every outcome, success or failure.
		StoreKitBinding.finishPendingTransactions();
	}
}
