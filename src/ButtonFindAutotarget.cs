/*
 * Gives the selected turret a button that searches for a new auto-target in a direction set in the
 * inspector. While auto-targeting is disabled, the button deactivates itself on enable.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button Find Auto target")]
public class ButtonFindAutotarget : UnityBehaviour
{
	[SerializeField]private AutotargetSearchDirection direction;
	
	void OnEnable(){
		if(!InputManager.AutoTargetEnable){
			// Checked on each enable, so the button hides whenever auto-targeting has been turned
			// off since the last time.
			UnityBehaviour.Active(Transform,false, true);
		}
	}	

	void OnClick(){
		TurretHelper.SelectedTurret.FindNewAutotarget(direction);
	}
}
