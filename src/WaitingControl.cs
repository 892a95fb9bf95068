/*
 * A spinner reached through static Show and Hide via the instance set in Awake; both do nothing
 * while no instance exists. Show records the start time. Update then rotates the indicator by
 * rotationSpeed degrees every frame until ten seconds have passed, and then hides it.
 */
using UnityEngine;

public class WaitingControl : UnityBehaviour
{
	public UISprite progressIndicator;
	
	private static WaitingControl instance;
	
	private float startTime = 0;
	public float rotationSpeed = 1f;
	private float timeOut = 10f;
	
	#region Статические методы
	
	private static readonly string sriptenamePrefix = "Progres_k";
	
	public static void Show()
	{
		if(instance != null)
		{
			instance.startTime = Time.time;
			UnityBehaviour.Active(instance.Transform, true, true);
		}
	}
	
	public static void Hide()
	{
		if(instance != null)
		{
			UnityBehaviour.Active(instance.Transform, false, true);
		}
	}
	
	#endregion
	
	
	void Awake ()
	{
		instance = this;
	}
	
	
	void Update ()
	{
		float t = Time.time - startTime;
		if(t > timeOut)
		{
			UnityBehaviour.Active(Transform, false, true);
		}
		else
		{
			int sign = (int)(t * rotationSpeed);
			progressIndicator.gameObject.transform.Rotate(new Vector3(0,0,1), rotationSpeed);
		}
	}
	
	void OnDestroy()
	{
		// Only the registered instance clears the static, so a newer instance stays reachable.
		if(instance == this)
		{
			instance = null;
		}
	}
}
