/*
 * Calls InputManager.Calibrate on click. On non-mobile platforms the object is destroyed in Awake,
 * and it is shown only while IsAccelerometrInput is true.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button Calibrate")]
public class ButtonCalibrate : UnityBehaviour {
	
	void Awake()
	{
		if (!Version.IsMobileOs)
		{
			Destroy(gameObject);
		}
	}
	
	void OnClick()
	{
		InputManager.Calibrate();
	}
	
	void OnEnable()
	{
		Active(Transform, InputManager.IsAccelerometrInput);
	}
}
