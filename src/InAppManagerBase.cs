/*
 * Base for the platform store managers. Subclasses implement purchase, restore and the start-up
 * chain Init, RequestCanMakePurchases and LoadProducts. They report outcomes through the protected
 * Raise methods, and each of these fires its event only when it has a subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The platform's store: InApp buys through it and hears its events.
/// </summary>
public abstract class InAppManagerBase : MonoBehaviour
{
	public event Action<string> PurchaseSucceced;
	public event Action<string> PurchaseFailed;
	public event Action<string> PurchaseCancelled;
	public event Action<string> transactionRestoreFailedEvent;
	public event Action transactionsRestoredEvent;
	public event Action<bool> CanMakePurchasesChanged;

	protected List<Product> availabalePurchases;
	protected bool inAppProductsLoaded;
	protected bool canMakePurchases;

	public abstract void PurchaseProduct(string productId);

	public abstract void RestoreTransactions();

	/// <summary>
	/// Both flags must hold: the platform allows payments, and the product list has loaded.
	/// </summary>
	public bool CanMakePurcheses()
	{
		return canMakePurchases && inAppProductsLoaded;
	}

	protected abstract void Init(string initData);

	protected abstract void RequestCanMakePurchases(Action<bool> callback);

	protected abstract void LoadProducts(bool canMakePurchases);

	/// <summary>
	/// The null check keeps a raise with no subscribers from throwing.
	/// </summary>
	protected void RaiseOnPurchaseSuccesEvent(string productId)
	{
		if (PurchaseSucceced != null)
		{
			PurchaseSucceced(productId);
		}
	}

	protected void RaiseOnPurchaseFailedEvent(string error)
	{
		if (PurchaseFailed != null)
		{
			PurchaseFailed(error);
		}
	}

	protected void RaiseOnPurchaseCancelledEvent(string error)
	{
		if (PurchaseCancelled != null)
		{
			PurchaseCancelled(error);
		}
	}

	protected void RaiseCanMakePurchasesChangedEvent(bool canMake)
	{
		if (CanMakePurchasesChanged != null)
		{
			CanMakePurchasesChanged(canMake);
		}
	}
}
