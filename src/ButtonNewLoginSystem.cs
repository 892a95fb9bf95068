/*
 * Logs off and returns to the first-run login screen, asking for confirmation first when the
 * profile is an unregistered guest.
 */
using UnityEngine;
using ServerConnection;

public class ButtonNewLoginSystem : UnityBehaviour {
	
    public void OnClick() {
		if (!Profile.Current.Registered) {
			// Yes runs logoff and No does nothing, so a guest keeps their data unless they
			// confirm.
			GuiManager.ShowAlert("?", "guest_lost_data", new string[]{"Yes", "No"}, new System.Action[]{logoff, null});
		} else {
			logoff();
		}
	}
	
	private void logoff() {	
		ProfileManager.Logoff();
		ServerCommunication.LogOff();
		GuiManager.ShowGUIScreen(GUIScreen.FirstRunLogin, true);
	}
}
