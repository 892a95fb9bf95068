/*
 * Marks a present click in static state shared by every instance, then opens the new-achievement
 * screen.
 */
using UnityEngine;

public class ButtonPresent : UnityBehaviour {
	
	public static bool IsPressed = false;
	
	/// <summary>
	/// Only the pressing instance clears IsPressed in its Update.
	/// </summary>
	public static ButtonPresent whoWasPressed = null;
	
	void OnClick(){
		IsPressed = true;
		whoWasPressed = this;
		// Resets this instance's time in TimeManager, so the clearing check in Update waits for a
		// positive delta after the click.
		TimeManager.Reset(this);
		GuiManager.ShowGUIScreen(GUIScreen.NewAchivementScreen, true);
        if (Version.Device == Device.KindleFire && GameCircle.IsJoinedGameCircle)
        {
        }
	}
	
	void Update(){
		float time = TimeManager.DeltaTime(this);
		if(IsPressed){
			// IsPressed stays true until TimeManager reports a positive delta for the instance
			// that was pressed.
			if(time>0f && whoWasPressed == this){
				IsPressed = false;
			}
		}
	}
	
	void OnEnable(){
		// Enable, disable and destroy all clear the shared flag.
		IsPressed = false;
	}

	void OnDestroy(){
		IsPressed = false;
	}

	void OnDisable(){
		IsPressed = false;
	}
	
}
