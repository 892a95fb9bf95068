/*
 * Shows an achievement's reward values on two labels and passes clicks on as an event to whoever
 * subscribes.
 */
using UnityEngine;

public class ButtonGainAchivement : UnityBehaviour {
	
	public delegate void OnClickEventhandler(UnityBehaviour sender);
	public UILabel SoledoReward;
	public UILabel XPReward;
	Achievement achivement;
	
	public event OnClickEventhandler OnClickEvent;
	
	/// <summary>
	/// Must be called before the button is shown with real values; the labels show the sl and xp
	/// fields as plain numbers.
	/// </summary>
	public void SetAchievement(Achievement achivement){
		this.achivement = achivement;
		SoledoReward.text = achivement.sl.ToString ();
		XPReward.text = achivement.xp.ToString ();
	}
	
	void InvokeOnClickEvent(){
		// The handler is copied to a local first, so a subscriber removed between the null check
		// and the call cannot cause a null invocation.
		OnClickEventhandler onClickEvent = OnClickEvent;
		if (onClickEvent != null) onClickEvent(this);
	}
	
	void OnClick(){
		InvokeOnClickEvent();
	}

}
