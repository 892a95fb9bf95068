/*
 * Shows the present button only on the main menu and keeps a counter of completed but unclaimed
 * achievements up to date.
 */
using UnityEngine;

public class ButtonPresentHider : UnityBehaviour {
	
	public UISprite presentIcon;
	public UISprite presentBackground;
	public UILabel counter;
	public ButtonPresent presentScript;
	
	// Use this for initialization
	void Start () {
		// Checks achievements every 3 seconds, starting after 1 second; the counter stays hidden
		// until a check finds a positive count.
		InvokeRepeating("CheckAchivements", 1, 3);
		counter.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Off the main menu, the collider, the script, both sprites and the counter are disabled
		// and the press flag is cleared, so a stale press cannot carry over.
		if(GuiManager.CurrentScreen != GUIScreen.MainMenuScreen)
		{
			presentScript.gameObject.collider.enabled = false;
			ButtonPresent.IsPressed = false;
			presentScript.enabled = false;
			presentIcon.enabled = false;
			presentBackground.enabled = false;
			counter.enabled = false;
		}
		else {
			presentScript.gameObject.collider.enabled = true;
			presentScript.enabled = true;
			// On the main menu, everything except the counter is re-enabled; CheckAchivements
			// alone decides whether the counter is visible.
			presentIcon.enabled = true;
			presentBackground.enabled = true;
		}
	}
	
	void CheckAchivements(){
		if(Profile.Current != null) {
			int achivementsCount = Profile.Current.HasNotGainedCompletedAchivementsCount();
			// A count of 3 shows "3". Zero resets the text to "0" and hides it. With no profile,
			// the counter is left unchanged.
			if(achivementsCount>0){
				counter.text = achivementsCount.ToString();
				counter.enabled=true;
			} else {
				counter.text = "0";
				counter.enabled=false;
			}
		}
	}
}
