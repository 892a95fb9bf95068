/*
 * Show switches this object's transform on or off as passed.
 */
using UnityEngine;

public class SniperRiffleAim : UnityBehaviour 
{
	public void Show(bool show)
	{
		UnityBehaviour.Active(Transform, show, true);
	}
}
