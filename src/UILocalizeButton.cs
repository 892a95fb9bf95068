/*
 * Alert button that holds a click callback set by AlertDialog. After running the callback, it
 * hides the alert unless SkipHideAfterClick is true.
 */
using UnityEngine;

public class UILocalizeButton : UnityBehaviour {

	public System.Action OnClickAction
	{
		get;
		set;
	}

	public bool SkipHideAfterClick 
	{
		get;
		set;
	}

	public void SetLanguageKey(string key)
	{
		// Only the first UILabel among the children, including inactive ones, gets the text; with
		// no label nothing changes.
		var labels = GetComponentsInChildren<UILabel>(true);
		if (labels.Length > 0)
		{
			labels[0].text = key != null ? Localization.Get(key) : string.Empty;
		}
	}

	void OnClick ()
	{
		if (OnClickAction != null)
		{
			OnClickAction();
		}

		if (SkipHideAfterClick == false)
		{
			GuiManager.HideAlert();
		}
	}

}
