/*
 * Sends a password reminder to the entered email after checking its format and limiting sends to
 * one per 10 seconds.
 */
using UnityEngine;
using ServerConnection;


public class ButtonForgetPassword : UnityBehaviour
{
	
	public UIInput inputEmail;
	/// <summary>
	/// Time.time of the last request; it starts at 0, so at Time.time 4 the check 4 - 0 &lt; 10
	/// already shows the timeout alert.
	/// </summary>
	private float lastTimeSent;
	
	void OnClick()
	{
		if(Validate()) {
			ServerCommunication.SentEmailResponse-=SentEmailResponse;
			ServerCommunication.SentEmailResponse+=SentEmailResponse;
			ServerCommunication.RemindPassword(inputEmail.text);
			// The timer restarts when a request is sent, not when the response arrives.
			lastTimeSent = Time.time;
		}
	}
	
	private void SentEmailResponse(int errorCode) {
		ServerCommunication.LoginResponse-=SentEmailResponse;
		// Only code 0 shows a message; other codes show nothing here.
		if (errorCode == 0) {
			GuiManager.ShowAlert("Success","email_was_sent");
		} 
		
	}
	
	private bool Validate() {
		if (inputEmail.text == string.Empty || !RegexUtils.IsValidEmail(inputEmail.text)) {
			GuiManager.ShowAlert("invalid_caption","invalid_email_caption",new string[]{"ok"});
			return false;
		}
		
		if (Time.time - lastTimeSent < 10f) {
			GuiManager.ShowAlert("error","email_sending_timeout");
			return false;
		}
		
		return true;
	}
}
