/*
 * Restarts the current stage: an unfinished wave is force-ended first, then the same stage info is
 * loaded again.
 */
using UnityEngine;

/// <summary>
/// Button retry stage.
/// </summary>
[AddComponentMenu("Gui/Button/Button RetryStage")]
public class ButtonRetryStage : UnityBehaviour {
	private void OnClick() {
		if (MissionManager.CurrentWave != null && !MissionManager.CurrentWave.IsEnded) {
			MissionManager.CurrentWave.ForceEndWave();
		}

		MissionManager.LoadStage(MissionManager.CurrentStageInfo);
	}
}
