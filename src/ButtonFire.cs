using UnityEngine;

/// <summary>
/// The fire button of touch screens; InputManager reads it while it is held.
/// </summary>
[AddComponentMenu("Gui/Button/Button fire")]
public class ButtonFire : UnityBehaviour
{
	public static bool isPressed = false;

	private void OnPress(bool pressed)
	{
		isPressed = pressed;
	}

	private void OnDisable()
	{
		isPressed = false;
	}
}
