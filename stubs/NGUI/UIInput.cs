// Stand-in for NGUI's UIInput: the typed text, shown on its label, or the default text while empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password
	}

	public UILabel label;
	public InputType inputType;
	string mText = "";
	string mDefault;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			UpdateLabel();
		}
	}

	public string value
	{
		get { return text; }
		set { text = value; }
	}

	public string defaultText
	{
		get { return mDefault; }
		set
		{
			mDefault = value;
			UpdateLabel();
		}
	}

	void UpdateLabel()
	{
		if (label == null)
			return;
		if (mDefault == null)
			mDefault = label.text;
		label.text = mText.Length > 0 ? mText : mDefault;
	}
}
