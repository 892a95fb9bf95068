/*
 * Advances the input zoom state, but only in the in-game or network game states.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button Calibrate")]
public class ButtonZoom : UnityBehaviour {
	void OnClick() {
        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame) {
            InputManager.NextZoomState();
        }
	}
}
