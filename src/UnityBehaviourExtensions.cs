/*
 * Gives GameObject and Transform the UnityBehaviour activation and instantiation helpers as
 * extension methods, so that go.Active(false) reads like a member call. Each method hands its
 * arguments unchanged to the static UnityBehaviour method of the same name and returns what that
 * method returns.
 */
using UnityEngine;

/// <summary>
/// Extension forms of the UnityBehaviour helpers.
/// </summary>
public static class UnityBehaviourExtensions
{
	/// <summary>
	/// withChildrens defaults to true here, whatever default the static helper declares.
	/// </summary>
	public static void Active(this GameObject go, bool isActive, bool withChildrens = true)
	{
		UnityBehaviour.Active(go, isActive, withChildrens);
	}

	public static void Active(this Transform goTr, bool isActive, bool withChildrens = true)
	{
		UnityBehaviour.Active(goTr, isActive, withChildrens);
	}

	public static bool WouldBeActivated(this GameObject go)
	{
		return UnityBehaviour.WouldBeActivated(go);
	}

	public static void CancelActivate(this GameObject go)
	{
		UnityBehaviour.CancelActivate(go);
	}

	public static T InstantiateAttach<T>(this Transform parent, GameObject obj, Vector3 pos, Quaternion rot) where T : Component
	{
		return UnityBehaviour.InstantiateAttach<T>(parent, obj, pos, rot);
	}

	public static T InstantiateAttach<T>(this Transform parent, GameObject obj, Vector3 pos, Quaternion rot, Vector3 LsPos) where T : Component
	{
		return UnityBehaviour.InstantiateAttach<T>(parent, obj, pos, rot, LsPos);
	}
}
