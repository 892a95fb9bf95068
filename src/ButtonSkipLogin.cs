/*
 * Slides the content panel to screen 2 when clicked.
 */
using UnityEngine;

public class ButtonSkipLogin : UnityBehaviour {
	private void OnClick() {
        ContentPanel.SlideToScreen(2);
	}
}
