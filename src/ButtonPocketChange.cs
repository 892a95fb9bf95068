/*
 * Waits for PocketChange to initialise, shows its notification once, and after that lets a click
 * open the shop. On platforms where it is not supported, the button destroys itself.
 */
using UnityEngine;

public class ButtonPocketChange : UnityBehaviour {
	    
	bool notifiCationOpened;
	
	void OnEnable(){
		
		// With no current profile, nothing happens: no polling and no destroy.
		if(Profile.Current!=null){
			if(PocketChange.Supported){
				// Polls every 10 seconds, starting 3 seconds after enable, until the notification
				// has been shown.
				InvokeRepeating("UpdateNotifications", 3, 10);
			} else {
				Destroy(gameObject);
			}
		}
	}
	
	void UpdateNotifications(){
		
		if(!notifiCationOpened && PocketChange.Inited){
			PocketChange.DisplayNotification();
			notifiCationOpened = true;
			CancelInvoke("UpdateNotifications");
		}
		
	}
	
	void OnClick(){
		// Clicks before the notification has been shown are ignored.
		if(notifiCationOpened)
		{
			PocketChange.OpenShop();
		}
	}
}
