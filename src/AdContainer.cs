using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu's panel of other apps: one tile per product that is not installed yet.
/// </summary>
[AddComponentMenu("Gui/Container/Ad container")]
public class AdContainer : UnityBehaviour
{
	private static AdContainer instance;

	public GameObject AdGridElementPrefab;
	public UIGrid Grid;
	public List<AdProduct> Products = new List<AdProduct>();
	public List<int> Costs = new List<int>();

	private List<AdGridElement> elements = new List<AdGridElement>();

	private void Awake()
	{
		instance = this;
		for (int i = 0; i < Mathf.Min(Products.Count, Costs.Count); i++)
		{
			AdGridElement element = InstantiateAttach<AdGridElement>(Grid.transform, AdGridElementPrefab, Vector3.zero, Quaternion.identity);
			element.SetAdProduct(Products[i], Costs[i]);
			elements.Add(element);
		}
		Active(gameObject, false);
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Installed products are checked again on each show and their tiles hidden.
	/// </summary>
	public static void Show()
	{
		if (instance == null)
			return;
		Active(instance.gameObject, true);
		foreach (AdGridElement element in instance.elements)
		{
			element.RefreshInstallInfo();
			Active(element.gameObject, element.IsInstalled == ProductInstallInfo.NotInstalled);
		}
		instance.Grid.Reposition();
	}

	public static void Hide()
	{
		if (instance != null)
			Active(instance.gameObject, false);
	}

	public static string AdProductToString(AdProduct product)
	{
		return product.ToString();
	}
}
