using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent of a scene's environment particles: its children are shown or hidden by the graphics
/// settings.
/// </summary>
[AddComponentMenu("Graphics/Particles parent")]
public class ParticlesParent : UnityBehaviour
{
	private static bool visible = true;
	private static List<ParticlesParent> parents = new List<ParticlesParent>();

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
		Set();
	}

	/// <summary>
	/// Applies the setting again, to particles spawned since.
	/// </summary>
	public static void Set()
	{
		foreach (ParticlesParent parent in parents)
			parent.Apply();
	}

	private void Apply()
	{
		for (int i = 0; i < Transform.childCount; i++)
			Transform.GetChild(i).gameObject.SetActive(visible);
	}
}
