/*
 * Base component that caches common components on first access and offers static helpers. They
 * switch objects on and off now or after a delay, rotate within accumulated limits and spawn
 * prefabs under a parent. Delayed switching keeps two static collections: a map from each
 * transform to its latest requested state, and a set of transforms whose pending switch is
 * cancelled. The delayed Active overload fills the map and starts a coroutine on
 * GameContent.Instance. When that coroutine ends, it applies or drops the request and clears both
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


public class UnityBehaviour : Photon.MonoBehaviour
{
	private Transform CachedTransform;
	private Renderer CachedRenderer;
	private AudioSource CachedSource;
	private Rigidbody CachedRigidbody;
	
	public Transform Transform
	{
		get
		{
			// this != null uses Unity's destroyed-object check, so a destroyed component returns
			// the cached value or null instead of touching gameObject; only this getter makes that
			// check.
			if (CachedTransform == null && this != null && gameObject != null)
				CachedTransform = gameObject.transform;
			return CachedTransform;
		}
	}
	
	public Renderer Renderer
	{
		get
		{
			if (CachedRenderer == null)
				CachedRenderer = gameObject.renderer;
			return CachedRenderer;
		}
	}
	
	public AudioSource Audio
	{
		get
		{
			if (CachedSource == null)
				CachedSource = gameObject.audio;
			return CachedSource;
		}
	}
	
	public Rigidbody Rigidbody
	{
		get
		{
			if (CachedRigidbody == null)
				CachedRigidbody = rigidbody;
			return CachedRigidbody;
		}
	}
	
	public bool IsActive
	{
		get
		{
			return this != null
				&& gameObject != null
				&& gameObject.activeSelf;
		}
		private set
		{
			gameObject.SetActive(value);
		}
	}
	
	private static HashSet<Transform> CancelActivateObcject = new HashSet<Transform>();
	private static Dictionary<Transform, bool> ActivateObcjectList = new Dictionary<Transform, bool>();
	
	public static void Active(GameObject go, bool isActive = true, bool withChildrens = true)
	{
		if (go != null)
			Active(go.transform, isActive, withChildrens);
	}
	
	public static void Active(Transform goTr, bool isActive = true, bool withChildrens = true)
	{
		if (goTr == null)
			return;
		
		// Children are set before the object itself, and every descendant gets the same state.
		if (withChildrens)
			for (int i = 0; i < goTr.childCount; i++)
				Active(goTr.GetChild(i), isActive, withChildrens);
				
		goTr.gameObject.SetActive(isActive);
	}
	
	
	public static void Active(GameObject go, bool isActive, float TimeOut, bool withChildrens = true)
	{
		if (go != null)
			Active(go.transform, isActive, TimeOut, withChildrens);
	}
	
	public static void Active(Transform goTr, bool isActive, float TimeOut, bool withChildrens = true)
	{
		// Only the first call for a transform starts the timer. Later calls before it ends just
		// replace the state to apply, and the first call's TimeOut and withChildrens stay in
		// effect.
		if (ActivateObcjectList.ContainsKey(goTr))
			ActivateObcjectList[goTr] = isActive;
		else
		{
			ActivateObcjectList.Add(goTr, isActive);
			GameContent.Instance.StartCoroutine(ActiveAfterTime(goTr, withChildrens, TimeOut));
		}
	}
	
	
	public static void CancelActivate(GameObject go)
	{
		if (go != null)
			CancelActivate(go.transform);
	}
	
	public static void CancelActivate(Transform goTr)
	{
		// A cancel is consumed by the next timer that ends for this transform, even one started
		// after this call.
		CancelActivateObcject.Add(goTr);
	}
	
	
	public static bool IsInActivateList(GameObject go)
	{
		if (go != null)
			return IsInActivateList(go.transform);
		
		return false;
	}
	
	public static bool IsInActivateList(Transform goTr)
	{
		return ActivateObcjectList.ContainsKey(goTr);
	}
	
	public static bool WouldBeActivated(GameObject go)
	{
		if (go != null)
			return WouldBeActivated(go.transform);
		
		return false;
	}

	public static bool WouldBeActivated(Transform goTr)
	{
		if (ActivateObcjectList.ContainsKey(goTr))
			return ActivateObcjectList[goTr];
		
		return false;
	}
	
	public static bool RotateWithLimits(Transform whatRotate, Vector3 whichAxis, float angle, ref float alreadyDelta, float minDeltaBound, float maxDeltaBound, Space s = Space.Self)
	{
		// The change is tried on the running total and undone if it leaves the bounds, with no
		// partial turn: total 25, angle 10 and max 30 give 35, so the total stays 25 and it
		// returns false.
		alreadyDelta += angle;
		
		if (alreadyDelta > maxDeltaBound || alreadyDelta < minDeltaBound)
		{
			alreadyDelta -= angle;
			return false;
		}
		
		whatRotate.Rotate(whichAxis, angle, s);
		return true;
	}
	
	
	public static GameObject InstantiateAttach(Transform parent, GameObject obj, Vector3 WsPos, Quaternion WsRot, Vector3 LsPos, Quaternion LsRot, bool applyLocalSet = true, bool getLocalFromPrefab = false)
	{
		GameObject go = (GameObject)Instantiate(obj, WsPos, WsRot);
		
		Transform tr = go.transform;
		tr.parent = parent;
		// After parenting, the prefab's local scale is copied, so the clone is scaled relative to
		// the parent as the prefab is.
		tr.localScale = obj.transform.localScale;
		
		if (applyLocalSet)
		{
			if (getLocalFromPrefab)
			{
				tr.localPosition = obj.transform.localPosition;
				tr.localRotation = obj.transform.localRotation;
			}
			else
			{
				tr.localPosition = LsPos;
				tr.localRotation = LsRot;
			}
		}
		
		return go;
	}
	
	public static GameObject InstantiateAttach(Transform parent, GameObject obj, Vector3 WsPos, Quaternion WsRot, bool takeLocalFromPrefab = false)
	{
		// One flag drives both options: false keeps the given world pose, and true takes the
		// prefab's local position and rotation.
		return InstantiateAttach(parent, obj, WsPos, WsRot, Vector3.zero, Quaternion.identity, takeLocalFromPrefab, takeLocalFromPrefab);
	}
	
	public static T InstantiateAttach<T>(Transform parent, GameObject obj, Vector3 pos, Quaternion rot, bool takeLocalFromPrefab = false) where T : Component
	{
		GameObject go = InstantiateAttach(parent, obj, pos, rot, takeLocalFromPrefab);
		
		T c = go.GetComponent<T>();
		
		// When the component is missing, the clone is destroyed and null is returned.
		if (c == null)
		{
			Debug.LogError("Error: Instantiated object \"" + obj.name + "\" has no attached component \"" + typeof(T) + "\". Destroying Instantiated GameObject");
			Destroy(go);
		}
		
		return c;
	}
	
	public static T InstantiateAttach<T>(Transform parent, GameObject obj, bool takeLocalFromPrefab = false) where T : Component
	{
		return InstantiateAttach<T>(parent, obj, Vector3.zero, Quaternion.identity, takeLocalFromPrefab);
	}

	public static T InstantiateAttach<T>(Transform parent, GameObject obj, Vector3 pos, Quaternion rot, Vector3 LsPos, Quaternion LsRot) where T : Component
	{
		GameObject go = InstantiateAttach(parent, obj, pos, rot, LsPos, LsRot);
		
		T c = go.GetComponent<T>();
		
		if (c == null)
		{
			Debug.LogError("Error: Instantiated object \"" + obj.name + "\" has no attached component \"" + typeof(T) + "\". Destroying Instantiated GameObject");
			Destroy(go);
		}
		
		return c;
	}

	public static T InstantiateAttach<T>(Transform parent, GameObject obj, Vector3 pos, Quaternion rot, Vector3 LsPos) where T : Component
	{
		return InstantiateAttach<T>(parent, obj, pos, rot, LsPos, Quaternion.identity);
	}

	/// <summary>
	/// The state applied is read from the map when the wait ends, so it reflects the last request
	/// made.
	/// </summary>
	private static IEnumerator ActiveAfterTime(Transform goTr, bool withChildrens, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if (!CancelActivateObcject.Contains(goTr))
		{
			Active(goTr, ActivateObcjectList[goTr], withChildrens);
			ActivateObcjectList.Remove(goTr);
		}
		else
		{
			CancelActivateObcject.Remove(goTr);
			ActivateObcjectList.Remove(goTr);
		}
	}
}
