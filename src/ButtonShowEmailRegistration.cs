/*
 * Slides the content panel to screen 1 when clicked.
 */
using UnityEngine;

public class ButtonShowEmailRegistration : UnityBehaviour {
	private void OnClick() {		
		ContentPanel.SlideToScreen(1);
	}
}
