/// <summary>
/// Fills a reusable alert that has a title, a message and up to three buttons. A null key hides the
/// title or that button; any other key is localized. Each button gets its click action and a flag
/// saying whether the alert stays open after the click, and the optional panel is told to
/// reinitialise for the new content.
/// </summary>
public class AlertDialog : UnityBehaviour {

	public UILabel label;
	public UILabel message;
	public UILocalizeButton buttonLeft;
	public UILocalizeButton buttonCenter;
	public UILocalizeButton buttonRigdth;
	public DraggablePanel panel;

	public void InitData(string labelKey, string messageKey,
	                     string leftBtnKey, string centerBtnKey, string rigthBtnKey,
	                     System.Action leftAction, System.Action centerAction, System.Action rigthAction,
						 bool leftSkipHide, bool centerSkipHide, bool rigthSkipHide)
	{
		label.text = labelKey != null ? Localization.Get(labelKey).ToUpper() : string.Empty;
		message.text = messageKey != null ? Localization.Get(messageKey) : string.Empty;

		UnityBehaviour.Active(label.gameObject, labelKey != null);

		UnityBehaviour.Active(buttonLeft.gameObject, leftBtnKey != null);
		UnityBehaviour.Active(buttonCenter.gameObject, centerBtnKey != null);
		UnityBehaviour.Active(buttonRigdth.gameObject, rigthBtnKey != null);		

		buttonLeft.OnClickAction = leftAction;
		buttonCenter.OnClickAction = centerAction;
		buttonRigdth.OnClickAction = rigthAction;

		buttonLeft.SkipHideAfterClick = leftSkipHide;
		buttonCenter.SkipHideAfterClick = centerSkipHide;
		buttonRigdth.SkipHideAfterClick = rigthSkipHide;
		
		if (leftBtnKey != null) {
			buttonLeft.SetLanguageKey(leftBtnKey);
		}
		if (centerBtnKey != null) {
			buttonCenter.SetLanguageKey(centerBtnKey);
		}
		if (rigthBtnKey != null) {
			buttonRigdth.SetLanguageKey(rigthBtnKey);
		}

		if (panel != null) {
			panel.SetNeedReinit();
		}
	}

	/// <summary>
	/// The argument is a localization key rather than literal text.
	/// </summary>
	public void UpdateMessage(string message)
	{
		this.message.text = Localization.Get(message);
	}
}
