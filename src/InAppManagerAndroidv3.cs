/*
 * Runs Google Play in-app billing with receipts checked by the server and owned items consumed.
 * Awake adds a GoogleIABManager, initialises billing with a key chosen by build type and starts
 * polling. Init loads the product list and retries an inventory query every five seconds until the
 * network is reachable. A purchase first checks the server connection and then buys through
 * GoogleIAB. The completed purchase is sent to the server for verification, and the answer raises
 * success or failure and consumes the product. Purchases returned by the inventory query are
 * queued in static state and consumed on a five-second timer.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;
using ServerConnection;
using UnityEngine;

public class InAppManagerAndroidv3 : InAppManagerBase
{
	private const string AndroidIapPublicKeyHD = "YOUR_GOOGLE_PLAY_LICENSE_KEY_HD";
    private const string AndroidIapPublicKeyFree = "YOUR_GOOGLE_PLAY_LICENSE_KEY_FREE";

    /// <summary>
    /// Set on each consume success to the purchase just consumed.
    /// </summary>
    private static GooglePurchase lastPurchased = null;
    /// <summary>
    /// Holds the requested id between PurchaseProduct and the connection-check callback that reads
    /// it.
    /// </summary>
    private static string desiredPurchaseId = string.Empty;

    /// <summary>
    /// Static queue of owned purchases waiting to be consumed, shared by all instances. It is
    /// filled by the inventory query, and by verification answers that arrive while it is not
    /// empty.
    /// </summary>
    private static List<GooglePurchase> consumeQueue = new List<GooglePurchase>();

    /// <summary>
    /// Keeps UpdateConsumeProducts to one outstanding consume call; both consume events clear it.
    /// </summary>
    private static bool consumingInProgress = false;

    public override void PurchaseProduct(string productId)
    {
        // A new purchase is refused while the server still owes a verification answer.
        if (!ServerCommunication.WaitingReceiptVerificationAnswer)
        {
            // Removing before adding keeps exactly one subscription even if PurchaseProduct is
            // called several times.
            ServerCommunication.CheckConnectionEnd -= ServerCommunication_OnCheckConnectionEnd;
            ServerCommunication.CheckConnectionEnd += ServerCommunication_OnCheckConnectionEnd;
            desiredPurchaseId = productId;
            ServerCommunication.CheckConnection();
        }
        else
        {
            GuiManager.ShowAlert("error", "cant_process_inapp_verification_in_progress");
        }

    }

    public override void RestoreTransactions()
    {
        // Even when billing and products are ready, restoring is only logged as unsupported.
        if (canMakePurchases && inAppProductsLoaded)
        {
            Debug.LogError("Error: restore transaction not supported");
        }
        else
        {
            Debug.LogWarning("Warning: Can't restore transaction: "
					+ (canMakePurchases ? string.Empty : " Making purchases not available. ") 
					+ (inAppProductsLoaded ? string.Empty : " No InApps products were loaded. "));
        }
    }

    protected override void RequestCanMakePurchases(Action<bool> callback)
    {
        // The answer comes as billingSupportedEvent or billingNotSupportedEvent, and both raise
        // CanMakePurchasesChanged and so call callback. Remove-then-add keeps a single
        // subscription per callback.
        IABAndroid.startCheckBillingAvailableRequest();
        CanMakePurchasesChanged -= callback;
        CanMakePurchasesChanged += callback;
    }

	private void Awake()
	{
        gameObject.AddComponent<GoogleIABManager>();
        // Version.IsHd decides which of the two keys Init receives.
        if (Version.IsHd)
        {
            Init(AndroidIapPublicKeyHD);
        }
        else
        {
            Init(AndroidIapPublicKeyFree);
        }
        // Runs after 2 s and then every 5 s, but acts only while availabalePurchases is null.
        InvokeRepeating("UpdateRequestMakePurchases", 2f, 5f);
	}

	private void OnEnable()
	{
		// Handlers attach to static events and are detached in OnDisable.
		GoogleIABManager.billingSupportedEvent += IABAndroidManager_billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += IABAndroidManager_billingUnSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += IABAndroidManager_consumeSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += IABAndroidManager_ConsumeFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += IABAndroidManager_purchaseSignatureVerifiedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleIABManager_queryInventorySucceededEvent;
	}

    private void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= IABAndroidManager_billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= IABAndroidManager_billingUnSupportedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= IABAndroidManager_consumeSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= IABAndroidManager_ConsumeFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= IABAndroidManager_purchaseSignatureVerifiedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= GoogleIABManager_queryInventorySucceededEvent;
    }

    private void UpdateRequestMakePurchases()
    {
        // Skips when products exist or there is no network. The LoadProducts callback then
        // rebuilds or clears the list, depending on the billing answer.
        if (availabalePurchases == null && Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestCanMakePurchases(LoadProducts);
        }
    }

	private void OnDestroy()
	{
		CancelInvoke("UpdateRequestMakePurchases");
	}

	private void UpdateCanMakePurchases()
	{
		if (availabalePurchases != null)
		{
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Cancels itself before querying, so once the list exists and the network is up,
                // the inventory query is sent only once.
                CancelInvoke("UpdateCanMakePurchases");

                GoogleIAB.queryInventory(availabalePurchases.ToStringArray());
            }
		}
	}

    private void UpdateConsumeProducts()
    {
        if (!consumingInProgress)
        {
            // consumeProducts gets every queued sku at once. The flag stays set until a consume
            // event clears it, so later ticks send nothing meanwhile.
            consumingInProgress = true;
            GoogleIAB.consumeProducts(consumeQueue.ToSkusArray());
        }
    }

    protected override void Init(string initData)
    {
        // Signature checks are turned off locally; purchases are instead sent to the server in
        // IABAndroidManager_purchaseSignatureVerifiedEvent.
        GoogleIAB.setAutoVerifySignatures(false);
        GoogleIAB.enableLogging(Version.IsDebug);
        GoogleIAB.init(initData);
        // Products load before the inventory poll starts, because UpdateCanMakePurchases does
        // nothing while the list is null.
        LoadProducts(true);
        // Starts at once and repeats every 5 s until the query is sent.
        InvokeRepeating("UpdateCanMakePurchases", 0f, 5f);
    }

    protected override void LoadProducts(bool canMakePurchases)
    {
        // With false the list is set to null rather than emptied, and a null list is what lets
        // UpdateRequestMakePurchases act again.
        if (canMakePurchases)
        {
            if (availabalePurchases == null)
            {
                availabalePurchases = new List<Product>();
            }
            else
            {
                availabalePurchases.Clear();
            }

            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.Pack5000)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.Pack25000)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.Pack50000)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackAntitank)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackApocalypse)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackArtilleryman)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.DeathSpike)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackDestroyer)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackGunner)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackIntimidator)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackImChief)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackNovice)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackPiercingRain)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackPiersingStorm)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackPlayboy)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackPyromaniac)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackRocketman)));
            availabalePurchases.Add(Product.GetProductBybundle(Product.GetPackBundleId(PackName.PackRocketStrike)));
            // Adds a 19th entry for Google Play's static test product id.
            availabalePurchases.Add(Product.GetProductBybundle("android.test.purchased"));
			
            inAppProductsLoaded = true;
        }
        else
        {
            Debug.Log("Can't make purchases: clearing products");
            availabalePurchases = null;
        }
    }

    private void GoogleIABManager_purchaseFailedEvent(string obj)
    {
        // Hides the waiting indicator before raising failure.
        WaitingControl.Hide();
        RaiseOnPurchaseFailedEvent(obj);
        Debug.Log("Purchase failed: " + obj);
    }

    private void GoogleIABManager_purchaseSucceededEvent(GooglePurchase obj)
    {
        // Only logs; success is raised later, once the server has verified the purchase.
        Debug.Log("purchase succeed:" + obj.productId);
    }

    private void IABAndroidManager_consumeSucceededEvent(GooglePurchase obj)
    {
        Debug.Log("Consume succeed:" + obj.orderId);

        lastPurchased = obj;

        consumingInProgress = false;

        // Removes the consumed sku. When the queue is empty the consume timer stops; otherwise the
        // next tick sends the remaining skus.
        consumeQueue.RemoveSku(obj.productId);
        if (consumeQueue.Count == 0)
        {
            CancelInvoke("UpdateConsumeProducts");
        }
    }

    private void IABAndroidManager_ConsumeFailedEvent(string obj)
    {
        Debug.Log("Consume failed:" + obj);

        // Only clears the flag, so the same queue is tried again on the next 5 s tick.
        consumingInProgress = false;
    }

    private void IABAndroidManager_purchaseSignatureVerifiedEvent(string arg1, string arg2)
    {
        Debug.Log(arg1 + " - " + arg2);
        ServerCommunication.VerificationEnd -= ServerCommunication_OnVerificationEnd;
        ServerCommunication.VerificationEnd += ServerCommunication_OnVerificationEnd;
        // The server receives arg1 encoded by Secure.ProfileEncoder.EncodeTo64, a semicolon, then
        // arg2 unchanged.
        ServerCommunication.VerifyAndroidBill(Secure.ProfileEncoder.EncodeTo64(arg1, null) + ";" + arg2);
    }

    private void IABAndroidManager_billingSupportedEvent()
    {
        canMakePurchases = true;
        // The base class event also reaches callbacks added in RequestCanMakePurchases.
        RaiseCanMakePurchasesChangedEvent(canMakePurchases);
    }

    private void IABAndroidManager_billingUnSupportedEvent(string error)
    {
        Debug.Log("billing unsupported" + error);
        // LoadProducts gets the flag as it was before this event: a previous false clears the list
        // to null, a previous true rebuilds it. Only after that is the flag set to false.
        LoadProducts(canMakePurchases);
        canMakePurchases = false;
        RaiseCanMakePurchasesChangedEvent(canMakePurchases);
    }

    private void GoogleIABManager_queryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        foreach (GooglePurchase purchase in arg1)
        {
            Debug.Log("I have bought: " + purchase.productId);
            // Each owned purchase is appended to the consume queue.
            consumeQueue.Add(purchase);
        }

        // Consumes at once and then every 5 s; IABAndroidManager_consumeSucceededEvent cancels
        // this once the queue is empty.
        InvokeRepeating("UpdateConsumeProducts", 0, 5f);
    }

    private void ServerCommunication_OnVerificationEnd(int errorCode, int successStatus, string productId)
    {
        // One-shot handler that unsubscribes first, matching the remove-then-add before
        // VerifyAndroidBill.
        ServerCommunication.VerificationEnd -= ServerCommunication_OnVerificationEnd;
        // successStatus 0 raises success. errorCode is checked separately, so errorCode 3 with
        // status 0 raises success and still shows the error alert.
        if (successStatus == 0)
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

        if (errorCode != 0)
        {
            GuiManager.ShowPurchaseVerificationErrorAlert(errorCode, successStatus);
        }

        Debug.Log("consuming:" + productId);
        // The product is consumed in every case. With an empty queue it is consumed directly;
        // otherwise a GooglePurchase holding only productId joins the queue, and the timer
        // consumes it with the rest.
        if (consumeQueue.Count == 0)
        {
            GoogleIAB.consumeProduct(productId);
        }
        else
        {
            consumeQueue.Add(new GooglePurchase(new Dictionary<string, object> { { "productId", productId } }));
        }
    }

    private void ServerCommunication_OnCheckConnectionEnd(bool obj)
    {
        // Unsubscribes before acting, matching the remove-then-add in PurchaseProduct.
        ServerCommunication.CheckConnectionEnd -= ServerCommunication_OnCheckConnectionEnd;
        if (obj)
        {
            bool contains = availabalePurchases != null && availabalePurchases.Contains(desiredPurchaseId);
            // The three conditions are checked after the connection test, so they reflect the
            // state at the moment of buying.
            if (canMakePurchases && inAppProductsLoaded && contains)
            {
                GoogleIAB.purchaseProduct(desiredPurchaseId);
            }
            else
            {
                Debug.LogWarning("Warning: Can't process purchase product cause: " 
                    + (canMakePurchases ? string.Empty : " Making purchases not available. ") 
                    + (inAppProductsLoaded ? string.Empty : " No InApps products were loaded. ")
                    + (contains ? string.Empty : " Bundle \"" + desiredPurchaseId + "\"id not found in loaded products. "));
            }
        }
        else
        {
            GuiManager.ShowAlert("error", "no_internet");
            // Without a connection, the alert is shown and the waiting indicator is hidden.
            WaitingControl.Hide();
        }
    }
}
