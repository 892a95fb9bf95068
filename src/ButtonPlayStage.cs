/*
 * Starts the briefing's stage through its parent container, either continuing or playing fresh.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/ButtonPlayStage")]

public class ButtonPlayStage  : UnityBehaviour {
	
    public BriefingInfoContainer parent;
	
    public PlayAction playAction;

    void OnClick()
    {
		// Only PlayAction.Continue continues; every other value plays.
		if(playAction == PlayAction.Continue)
		{
			parent.Continue();	
		}
		else 
		{
	        parent.Play();
		}
    }

}
