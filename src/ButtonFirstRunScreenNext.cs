using UnityEngine;
using ServerConnection;


public class ButtonFirstRunScreenNext : UnityBehaviour
{
	public FirstRunScreen parent;
	
	void OnClick()
	{
		
		
		// Starts connection setup only when the connection is not OK, then starts the Google Play
		// login whatever the connection state.
		if(!ServerCommunication.ConnetionOk){
			ServerCommunication.InitializeConnection();
		}
			
		GooglePlay.Login("ProfileManager");
		
	}
}
