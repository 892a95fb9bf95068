/*
 * Relays a click to OnButtonClick subscribers; with no subscribers the click does nothing.
 */
using UnityEngine;

public class ButtonBehavior : UnityBehaviour 
{
	public event System.Action OnButtonClick;

	void OnClick()
	{
		if (OnButtonClick != null)
		{
			OnButtonClick();
		}
	}
}
