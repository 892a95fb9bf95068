/*
 * Toggles the camera between aircraft fly mode and ground mode. On enable, the button becomes
 * unclickable on a campaign stage that lists no supports.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button Switch To Aircraft Targeting Mode")]
public class ButtonSwitchToAirCraftTargetingMode : UnityBehaviour {
	private void OnEnable() {
		Check();
	}
	
    void OnClick() {
        if (GameStateManager.CurrentState != GameState.AircraftTargetingMode) {
            GameViewCamera.BeginFlyMode();
        } else {
            GameViewCamera.ChangeToGroundMode();
        }
    }
	
	/// <summary>
	/// Any non-campaign stage, or no current stage info, leaves the collider enabled.
	/// </summary>
	private void Check() {
		if (MissionManager.CurrentStageInfo != null && MissionManager.CurrentStageInfo.isCampaignStage) {			
			if (MissionManager.CurrentStageInfo.StageSupports == null || MissionManager.CurrentStageInfo.StageSupports.Count == 0) {
				collider.enabled = false;
			} else {
				collider.enabled = true;
			}
		} else {
			collider.enabled = true;
		}
	}
}
