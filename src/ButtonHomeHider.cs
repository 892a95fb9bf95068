/*
 * Shows this object's children only while the main menu is the current screen, checking every
 * frame.
 */
using UnityEngine;

public class ButtonHomeHider : MonoBehaviour {
	
	void Start() {
	
	}
	
	void Update() {
		
		if(GuiManager.CurrentScreen == GUIScreen.MainMenuScreen) {
			SetChildrenEnabled(true);
		} else {
			SetChildrenEnabled(false);
		}
		
	}
	
	private void SetChildrenEnabled(bool enable) {
		// Sets every direct child active or inactive; deeper descendants follow their parent's
		// active state.
		for(int i=0; i<transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(enable);
		}
	}
}
