using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent of a scene's grass: its children are shown or hidden by the graphics settings.
/// </summary>
[AddComponentMenu("Graphics/Grass parent")]
public class GrassParent : UnityBehaviour
{
	private static bool visible = true;
	private static List<GrassParent> parents = new List<GrassParent>();

	private void Awake()
	{
		parents.Add(this);
		Apply();
	}

	private void OnDestroy()
	{
		parents.Remove(this);
	}

	public static void Set(bool isVisible)
	{
		visible = isVisible;
		foreach (GrassParent parent in parents)
			parent.Apply();
	}

	private void Apply()
	{
		for (int i = 0; i < Transform.childCount; i++)
			Transform.GetChild(i).gameObject.SetActive(visible);
	}
}
