/*
 * Reflects auto-target mode on the button: a grey background and a visible direction selector when
 * it is on, white with the selector hidden when it is off. Clicks do nothing themselves; state
 * changes arrive through the input manager's event.
 */
using UnityEngine;

/// <summary>
   /// Button Set Autotarget mode
   /// </summary>
[AddComponentMenu("Gui/Button/Button Find Auto target")]
public class ButtonSetAutotargetmode : UnityBehaviour {
	void OnClick() {
		
	}

	[SerializeField] 
	private UISlicedSprite backgroundSprite;
	
	[SerializeField] 
	private GameObject directionSelector;

	#region Private part

	void Awake() {
		if (backgroundSprite != null) {
			backgroundSprite.color = new Color32(255, 255, 255, 255);
		}
		
		// This subscription is paired with the removal in OnDestroy.
		InputManager.OnAutoTargetModeChange += OnAutoTargetModeChange;
	}

	void OnAutoTargetModeChange(bool autoTargetEnable) {
		if (autoTargetEnable) { 
			backgroundSprite.color = new Color32(125, 125, 125, 255);
			Active(directionSelector, true);
            // Turning the mode on immediately asks the selected turret for a new target in any
            // direction.
            TurretHelper.SelectedTurret.FindNewAutotarget(AutotargetSearchDirection.Any);
		} else {
			backgroundSprite.color = new Color32(255, 255, 255, 255);
			Active(directionSelector, false);
		}
        
	    InputManager.SetJoystickShow();
	}
	
	void OnDestroy() {
		InputManager.OnAutoTargetModeChange -= OnAutoTargetModeChange;
	}
	#endregion
}
