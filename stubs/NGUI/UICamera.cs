// Stand-in for NGUI's UICamera: the UI camera, and a tap or drag sent to an object as NGUI sends it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in list)
				if (c != null && c.GetComponent<Camera>() != null)
					return c.GetComponent<Camera>();
			return Camera.main;
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	// NGUI's raycast reaches only active objects, and not through a disabled collider.
	static bool Reachable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	public static void Click(GameObject go)
	{
		if (!Reachable(go))
			return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!Reachable(go))
			return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}
