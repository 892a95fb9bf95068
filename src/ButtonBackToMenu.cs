/*
 * Same polling scheme as ButtonBack, with separate static state, for going back to the menu. The
 * clicked instance clears IsPressed after time passes, and any enable, disable or destroy resets
 * it.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button back to menu")]
public class ButtonBackToMenu : UnityBehaviour {
	
	public static bool IsPressed = false;
	public static ButtonBackToMenu whoWasPressed;

	void OnClick()
	{
		IsPressed = true;
		whoWasPressed = this;

		TimeManager.Reset(this);
	}
	
	void Update() 
	{
		float time = TimeManager.DeltaTime(this);
		if (IsPressed && time > 0.0f)
		{								
			if (whoWasPressed == this)
			{
				IsPressed = false;
			}
		}
	}
	
	void OnEnable()
	{
		IsPressed = false;
	}
	
	void OnDestroy() 
	{
		IsPressed = false;
	}
	
	void OnDisable()
	{
		IsPressed = false;
	}
}
