/*
 * Singleton MonoBehaviour that picks a platform in-app purchase manager in Awake and fronts it
 * through static methods. Purchase runs guest, connection and ban checks, wires the success,
 * failure and cancel handlers, shows WaitingControl and starts the purchase; whichever handler
 * fires first unsubscribes all three, logs to Analytics and hides the waiting indicator.
 * RestoreTransactions follows the same subscribe-then-unsubscribe pattern for its two restore
 * events. When no manager was attached, Purchase and RestoreTransactions only log, and
 * CanMakePurchase returns false.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

using Object = UnityEngine.Object;

public class InApp : MonoBehaviour 
{	
	/// <summary>
	/// Records the first instance so that later duplicates can detect it and remove themselves.
	/// </summary>
	static InApp InAppInstance;
	
	/// <summary>
	/// Shared by every static method; assigned only in the Awake of the instance that becomes
	/// InAppInstance, and left null when the platform matches none of the three branches.
	/// </summary>
	static InAppManagerBase InAppManager = null;
	
	void Awake()
	{
		// A duplicate destroys its whole GameObject before adding any manager, so only the first
		// instance ever creates a manager component.
		if (InAppInstance != null && InAppInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			InAppManager = gameObject.AddComponent<InAppManagerAndroidv3>();
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			InAppManager = gameObject.AddComponent<InAppManagerIOS>();
		}
		else if (Version.IsMetro)
		{
			InAppManager = gameObject.AddComponent<InAppManagerMetro>();
		}
		
		// Registered after the manager is chosen; DontDestroyOnLoad keeps this object, and the
		// manager component on it, across scene loads.
		InAppInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void OnDestroy()
	{
		// Only the registered instance clears the static, so a destroyed duplicate leaves the live
		// one in place.
		if (InAppInstance == this)
		{
			InAppInstance = null;
		}
	}
	
	public static void Purchase(string bundleId) 
	{
		if (InAppManager != null)
		{
			if (!Profile.Current.Registered)
			{
				GuiManager.ShowAlert("error", "guest_cannot_make_purchase");
				return;
			}
			
			// Needs an open connection, LogedIn equal to 1 and a non-empty SessionId; failing any
			// one of these blocks the purchase.
			if ( !ServerConnection.ServerCommunication.ConnetionOk || ServerConnection.ServerCommunication.LogedIn != 1 || ServerConnection.ServerCommunication.SessionId == string.Empty )
			{
				GuiManager.ShowAlert("error", "cannot_make_purchase");
				return;
			}
			
			Analytics.LogEvent("In-app on " + Application.platform, "Purchase", bundleId, 0);
			
			if (Profile.Current != null && Profile.Current.Banned != true)
			{
				// Removing before adding leaves exactly one subscription per handler even if
				// Purchase is called again before a result arrives; removing a handler that isn't
				// subscribed has no effect.
				InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
				InAppManager.PurchaseFailed += InAppManager_PurchaseFailed;

				InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
				InAppManager.PurchaseSucceced += InAppManager_PurchaseSucceced;

				InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
				InAppManager.PurchaseCancelled += InAppManager_PurchaseCanceled;

				// The indicator shown here is hidden by whichever of the three purchase handlers
				// runs.
				WaitingControl.Show();
				InAppManager.PurchaseProduct(bundleId);
			}
			else
			{
				GuiManager.ShowAlert("error", "profile_banned");
			}
		}
		else
		{
			Debug.LogError("Error: Can't make purchase - no manager added");
		}
	}
	
	public static void RestoreTransactions()
	{
		if (InAppManager != null)
		{
			// Same remove-then-add pattern as in Purchase, so repeated restore requests never
			// stack handlers.
			InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
			InAppManager.transactionRestoreFailedEvent += InAppManager_transactionRestoreFailedEvent;
			
			InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;
			InAppManager.transactionsRestoredEvent += InAppManager_transactionsRestoredEvent;
			
			InAppManager.RestoreTransactions();
		}
		else
		{
			Debug.LogError("Error: Can't RestoreTransactions - no manager added");
		}
	}
	
	public static bool CanMakePurchase()
	{
		if (InAppManager != null)
		{
			return InAppManager.CanMakePurcheses();
		}
		else
		{
			Debug.LogWarning("Can't make purchases - platform in-app manager unavailable");
		}
		return false;
	}
	
	static void InAppManager_transactionsRestoredEvent ()
	{
		// Detaching both restore handlers here means the next RestoreTransactions call starts with
		// a fresh pair.
		InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
		InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;
		
		InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
		
		Analytics.LogEvent("In-app on " + Application.platform, "Transactions restored", "ok", 0);
		
		WaitingControl.Hide();
	}
	
	static void InAppManager_transactionRestoreFailedEvent (string obj)
	{
		InAppManager.transactionRestoreFailedEvent -= InAppManager_transactionRestoreFailedEvent;
		InAppManager.transactionsRestoredEvent -= InAppManager_transactionsRestoredEvent;
		
		InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
		
		Analytics.LogEvent("In-app on " + Application.platform, "Transactions restored failed", obj, 0);
		
		WaitingControl.Hide();
	}
	

	
	static void InAppManager_PurchaseSucceced (string obj)
	{
		// Each purchase result handler detaches all three purchase handlers, so a second event for
		// the same purchase is not handled.
		InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
		InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
		
		InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
		
		Analytics.LogEvent("In-app on " + Application.platform, "Purchase succeed", obj, 0);

		
		// The event argument serves as the bundle id for the Product lookup; the product is
		// applied to the current profile and the profile is saved before the indicator is hidden.
		Product product = Product.GetProductBybundle(obj);
		product.ProcessPurchase(Profile.Current);
		
		Profile.Current.Save(true);
		
		WaitingControl.Hide();
	}

	static void InAppManager_PurchaseFailed (string obj)
	{
		InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
		InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
		
		InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
		
		Analytics.LogEvent("In-app on " + Application.platform, "Purchase failed", obj, 0);
		WaitingControl.Hide();
	}
	
	static void InAppManager_PurchaseCanceled (string obj)
	{
		InAppManager.PurchaseFailed -= InAppManager_PurchaseFailed;
		InAppManager.PurchaseSucceced -= InAppManager_PurchaseSucceced;
		
		InAppManager.PurchaseCancelled -= InAppManager_PurchaseCanceled;
		
		Analytics.LogEvent("In-app on " + Application.platform, "Purchase canceled", obj, 0);
		WaitingControl.Hide();
	}
}
