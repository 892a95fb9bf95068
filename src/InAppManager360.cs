/*
 * Sells in-app products on the 360 Android store through a Java plugin class reached with
 * AndroidJavaClass. Awake fills the shared product list with a fixed set of packs, turns purchases
 * on and calls the plugin's init. A purchase goes to the plugin only for an id found in that list.
 * The nested StoreKit360Helper table supplies the display name and amount the plugin call needs.
 * resultSuccess and resultFailed hand results to the base class purchase events.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;
using ServerConnection;
using UnityEngine;

public class InAppManager360 : InAppManagerBase
{
    /// <summary>
    /// Static, so every instance shares it; it is set just before each plugin purchase call.
    /// </summary>
    private static string lastSku = string.Empty;

    private void Awake()
    {
        // Init ignores its argument on this platform, so null is passed.
        Init(null);
    }

    protected override void Init(string initData)
    {
        // Products are loaded before the flag is set, so inAppProductsLoaded is already true by
        // the time purchases are allowed.
        LoadProducts(true);
        canMakePurchases = true;
        // The using block disposes the Java class wrapper right after the static call.
        using (var jc = new AndroidJavaClass("com.fenlezo.plugin360.Plugin360"))
        {
            jc.CallStatic("init");
        }
        name = "360IAP";
    }

    /// <summary>
    /// Only logs and never invokes callback; on this platform availability is fixed to true in Init
    /// instead.
    /// </summary>
    protected override void RequestCanMakePurchases(Action<bool> callback)
    {
        Debug.Log("360 platform purchases can");
    }

    private void UpdateCanMakePurchases()
    {
        RequestCanMakePurchases(null);
    }

    public override void PurchaseProduct(string productId)
    {
        // A null list and an id that is not listed both give false, which leads to the warning
        // branch.
        bool contains = availabalePurchases != null && availabalePurchases.Contains(productId);

        if (inAppProductsLoaded && contains)
        {
            lastSku = productId;
            using (var jc = new AndroidJavaClass("com.fenlezo.plugin360.Plugin360"))
            {
                // getInfo throws KeyNotFoundException, after logging, for an id missing from the
                // helper table, so every id in the loaded list needs an entry there.
                StoreKit360Helper.Product360Info info = StoreKit360Helper.getInfo(productId);
                // Arguments in order: receiver name "StoreKitManager", display name, product id,
                // amount as a decimal string (1200 becomes "1200"), then the current profile's id
                // and name.
                jc.CallStatic("purchase", "StoreKitManager", info.Name, productId, info.Amount.ToString(), Profile.Current.ProfileId, Profile.Current.ProfileName);
            }
        }
        else
        {
            // The message names each failing condition; for example, with products loaded but the
            // id missing, only the bundle part is added.
            Debug.LogWarning("Warning: Can't process purchase product cause: " 
				+ (inAppProductsLoaded ? string.Empty : " No InApps products were loaded. ") 
				+ (contains ? string.Empty : " Bundle \"" + productId + "\"id not found in loaded products. "));
        }
    }

    /// <summary>
    /// Does nothing on this platform.
    /// </summary>
    public override void RestoreTransactions()
    {
        
    }

    /// <summary>
    /// The parameter is ignored. An existing list is cleared and reused rather than replaced, so
    /// code holding a reference to it sees the new contents. Then 18 packs are added in a fixed
    /// order.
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
        

        // Set only after the list is complete.
        inAppProductsLoaded = true;
    }

    /// <summary>
    /// Passes the text straight to the base class failure event, with no checks.
    /// </summary>
    protected void resultFailed(string error)
    {
        RaiseOnPurchaseFailedEvent(error);
    }

    /// <summary>
    /// Passes the id straight to the base class success event, with no checks.
    /// </summary>
    protected void resultSuccess(string id)
    {
        RaiseOnPurchaseSuccesEvent(id);
    }

    /// <summary>
    /// Cancels any pending UpdateCanMakePurchases invocation so it cannot run on a destroyed
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        CancelInvoke("UpdateCanMakePurchases");
    }

    /// <summary>
    /// Static lookup from a store product id to the display name and amount the plugin purchase
    /// call needs.
    /// </summary>
    public class StoreKit360Helper
    {
        /// <summary>
        /// Keyed by the full product id. A repeated key would make Dictionary.Add throw while the
        /// type is initialised, so each id must appear once.
        /// </summary>
        private static readonly Dictionary<string, Product360Info> products = new Dictionary<string, Product360Info>()
        {
            {
                "com.drasalor.defenceeffectfree.android.pack25000sl",
                new Product360Info("25 000 币", 1200)
            },
            
            {
                "com.drasalor.defenceeffectfree.android.pack50000sl",
                new Product360Info("50 000 币", 2000)
            },

            
           
            {
                "com.drasalor.defenceeffectfree.android.pack5000sl",
                new Product360Info("5000 币", 400)
            },

            
           
			{
				"com.drasalor.defenceeffectfree.android.antitank",
				new Product360Info("反坦克", 1200)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.apocalypse",
				new Product360Info("启示者", 10000)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.artiman",
				new Product360Info("炮手!", 1600)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.deathspike",
				new Product360Info("死亡秒杀", 2400)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.destroyer",
				new Product360Info("驱逐舰", 1200)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.gunner",
				new Product360Info("炮兵", 1600)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.intimidator",
				new Product360Info("致命威胁", 1600)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.likeaboss",
				new Product360Info("超级武器", 400)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.novice",
				new Product360Info("初学者", 400)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.packpiercingrain",
				new Product360Info("枪林弹雨", 400)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.piercingstorm",
				new Product360Info("超强风暴", 800)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.piro",
				new Product360Info("战斗者", 1200)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.playboy",
				new Product360Info("超级玩家", 1200)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.rocketman",
				new Product360Info("火箭奇兵", 1200)
			},
			
			{
				"com.drasalor.defenceeffectfree.android.rocketstricke",
				new Product360Info("火箭来袭！", 400)
			},
            
        };

        /// <summary>
        /// Logs and then indexes. For an unknown code the warning is followed by
        /// KeyNotFoundException rather than a null result.
        /// </summary>
        public static Product360Info getInfo(string productCode)
        {
            if (!products.ContainsKey(productCode))
            {
                Debug.LogWarning("NO 360 " + productCode);
            }

            return products[productCode];
        }

        /// <summary>
        /// Immutable pair of display name and amount, fixed by the constructor.
        /// </summary>
        public class Product360Info
        {
            private readonly int amount;
            private readonly string name;

            public Product360Info(string name,int amount)
            {
                this.name = name;
                this.amount = amount;
            }

            public int Amount
            {
                get
                {
                    return amount;
                }
            }

            public string Name
            {
                get
                {
                    return name;
                }
            }
        }
    }
}
