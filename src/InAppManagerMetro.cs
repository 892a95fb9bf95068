using System;
using UnityEngine;

/// <summary>
/// The Windows store: no store plug-in is in the build, so purchases are unavailable and every purchase fails.
/// </summary>
public class InAppManagerMetro : InAppManagerBase
{
	private void Awake()
	{
		Init(null);
	}

	protected override void Init(string initData)
	{
		RequestCanMakePurchases(LoadProducts);
	}

	protected override void RequestCanMakePurchases(Action<bool> callback)
	{
		canMakePurchases = false;
		callback(canMakePurchases);
		RaiseCanMakePurchasesChangedEvent(canMakePurchases);
	}

	protected override void LoadProducts(bool canMakePurchases)
	{
		availabalePurchases = null;
		inAppProductsLoaded = false;
	}

	public override void PurchaseProduct(string productId)
	{
		Debug.LogWarning("Warning: Can't process purchase product cause: Making purchases not available.");
		RaiseOnPurchaseFailedEvent(productId);
	}

	public override void RestoreTransactions()
	{
		Debug.LogError("Error: restore transaction not supported");
	}
}
