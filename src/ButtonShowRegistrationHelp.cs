/*
 * Shows an alert with the registration info text.
 */
using UnityEngine;

public class ButtonShowRegistrationHelp : UnityBehaviour {
    
	private void OnClick() {
		GuiManager.ShowAlert("Create", "register_info");
     }
}
