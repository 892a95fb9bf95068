/*
 * Highlights the language button that matches the current profile language. A static set holds
 * every enabled button, so one click can rescale them all.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerConnection;

public class ButtonLanguageSelect : UnityBehaviour {
	
	public Language Lang;
	/// <summary>
	/// Shared by all instances; OnEnable adds a button and OnDisable removes it, so only enabled
	/// buttons are rescaled.
	/// </summary>
	static HashSet<ButtonLanguageSelect> ButtonsLangChange = new HashSet<ButtonLanguageSelect>();
	void OnEnable(){
		if(!ButtonsLangChange.Contains(this)){
		  ButtonsLangChange.Add(this);		
		}
		// Refreshes every button on enable, so a button that appears later matches the current
		// language at once.
		LanguageChange();
	}

	void OnDestoy(){
		ButtonsLangChange.Remove(this);
	}
	
	void OnDisable(){
		ButtonsLangChange.Remove(this);
	}
	
	void OnClick(){
		Profile.Current.SetLanguage(Lang);
		LanguageChange();
	}
	
	static private void LanguageChange(){
		foreach (var bt in ButtonsLangChange) {
			// The selected language's button is scaled to 1.2 and all others back to 1, so exactly
			// the buttons matching Profile.Current.Language stand out.
			if(Profile.Current.Language == bt.Lang){
				bt.Transform.localScale =  Vector3.one  * 1.2f;
			} else {
				bt.Transform.localScale = Vector3.one;
			}
		}
	}
}
