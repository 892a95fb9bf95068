/*
 * Sells in-app products through the Amazon app store plugin. Awake adds an AmazonIAPManager
 * component to the same GameObject and calls Init. Init fills the shared product list and starts
 * asking for item data, first after two seconds and then every five. The first finished item-data
 * response stops that polling and turns purchases on. Purchases go through AmazonIAP only for
 * listed ids. Plugin events, subscribed while the component is enabled, report the sku to the
 * server on success and raise the base class events.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;
using ServerConnection;
using UnityEngine;

public class InAppManagerAmazon : InAppManagerBase
{
    /// <summary>
    /// Holds the sku of the last purchase request, because the failure event carries no sku of its
    /// own.
    /// </summary>
    private static string lastSku = string.Empty;

    private void Awake()
    {
            // Adds the component whose static events OnEnable subscribes to.
            gameObject.AddComponent<AmazonIAPManager>();

        
        Init(null);
    }

    protected override void Init(string initData)
    {
        // Must run before polling starts, because RequestCanMakePurchases turns
        // availabalePurchases into an array and so needs the list to exist.
        LoadProducts(true);
        // The call is made by method name. The private UpdateCanMakePurchases runs after 2 s and
        // then every 5 s, until itemDataRequestFinishedEvent or OnDestroy cancels it.
        base.InvokeRepeating("UpdateCanMakePurchases", 2f, 5f);

    }

    private void UpdateCanMakePurchases()
    {
        RequestCanMakePurchases(null);
    }

    public override void PurchaseProduct(string productId)
    {
        // A null list and an unlisted id both give false and lead to the warning.
        bool contains = availabalePurchases != null && availabalePurchases.Contains(productId);

        if (inAppProductsLoaded && contains)
        {
            lastSku = productId;
            // The result arrives later through purchaseSuccessfulEvent or purchaseFailedEvent.
            AmazonIAP.initiatePurchaseRequest(productId);
        }
        else
        {
            Debug.LogWarning("Warning: Can't process purchase product cause: "
				+ (inAppProductsLoaded ? string.Empty : " No InApps products were loaded. ")
				+ (contains ? string.Empty : " Bundle \"" + productId + "\"id not found in loaded products. "));
        }
    }

    public override void RestoreTransactions()
    {
    }

    /// <summary>
    /// Ignores callback and asks for data on every sku in the loaded list. The answer comes back as
    /// itemDataRequestFinishedEvent or itemDataRequestFailedEvent.
    /// </summary>
    protected override void RequestCanMakePurchases(Action<bool> callback)
    {
        AmazonIAP.initiateItemDataRequest(availabalePurchases.ToStringArray());
    }

    /// <summary>
    /// Rebuilds the same 18 packs in place, ignoring the parameter.
    /// </summary>
    protected override void LoadProducts(bool canMakePurchases)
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

        inAppProductsLoaded = true;
    }

    private void AmazonIAPManager_onGetUserIdResponseEvent(string obj)
    {
        Debug.Log("AmazonIAPManager_onGetUserIdResponseEvent:" + obj);
    }

    private void AmazonIAPManager_onSdkAvailableEvent(bool obj)
    {
        Debug.Log("AmazonIAPManager_onSdkAvailableEvent:" + obj);
    }

    private void AmazonIAPManager_purchaseSuccessfulEvent(AmazonReceipt obj)
    {
        // The sku is sent to the server before success is raised, so listeners hear of it only
        // after that call has been made.
        ServerCommunication.SentAmazonPurchaseId(obj.sku);
        RaiseOnPurchaseSuccesEvent(obj.sku);
    }

    private void AmazonIAPManager_purchaseFailedEvent()
    {
        // This event has no argument, so lastSku stands in for it; with overlapping requests it
        // names the most recent one.
        RaiseOnPurchaseFailedEvent(lastSku);
    }

    /// <summary>
    /// Going by the log text, arg1 lists skus the store did not recognise and arg2 the items it
    /// returned. Any finished response, even one where every sku is unavailable, stops polling and
    /// turns purchases on.
    /// </summary>
    private void AmazonIAPManager_itemDataRequestFinishedEvent(List<string> arg1, List<AmazonItem> arg2)
    {
        Debug.Log("itemDataRequestFinishedEvent. unavailable skus: "
                  + arg1.Count + ", avaiable items: " + arg2.Count);
        CancelInvoke("UpdateCanMakePurchases");
        canMakePurchases = true;
    }

    private void AmazonIAPManager_itemDataRequestFailedEvent()
    {
        // Polling is not cancelled here, so the request repeats on the next tick.
        Debug.LogError("itemDataRequestFailedEvent");
    }

    /// <summary>
    /// The handlers are attached to static events, so OnDisable removes them to keep a disabled or
    /// destroyed component from being called.
    /// </summary>
    private void OnEnable()
    {
        AmazonIAPManager.itemDataRequestFailedEvent += AmazonIAPManager_itemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent += AmazonIAPManager_itemDataRequestFinishedEvent;
        AmazonIAPManager.purchaseFailedEvent += AmazonIAPManager_purchaseFailedEvent;
        AmazonIAPManager.purchaseSuccessfulEvent += AmazonIAPManager_purchaseSuccessfulEvent;
        AmazonIAPManager.onSdkAvailableEvent += AmazonIAPManager_onSdkAvailableEvent;
        AmazonIAPManager.onGetUserIdResponseEvent += AmazonIAPManager_onGetUserIdResponseEvent;
    }



    private void OnDisable()
    {
        AmazonIAPManager.itemDataRequestFailedEvent -= AmazonIAPManager_itemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent -= AmazonIAPManager_itemDataRequestFinishedEvent;
        AmazonIAPManager.purchaseFailedEvent -= AmazonIAPManager_purchaseFailedEvent;
        AmazonIAPManager.purchaseSuccessfulEvent -= AmazonIAPManager_purchaseSuccessfulEvent;
        AmazonIAPManager.onSdkAvailableEvent -= AmazonIAPManager_onSdkAvailableEvent;
        AmazonIAPManager.onGetUserIdResponseEvent -= AmazonIAPManager_onGetUserIdResponseEvent;
    }

    private void OnDestroy()
    {
        // Stops the item-data polling if the object goes away before any response arrives.
        CancelInvoke("UpdateCanMakePurchases");
    }
}
