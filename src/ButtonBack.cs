/*
 * Reports a back click through the static IsPressed flag for other code to poll. The clicked
 * instance clears the flag on a later Update, once TimeManager reports elapsed time, and enabling,
 * disabling or destroying any instance also clears it.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button back")]
public class ButtonBack : UnityBehaviour {

	public static bool IsPressed = false;
	public static ButtonBack whoWasPressed;
		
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
