// Stand-in for NGUI's UIPopupList: its items and selection, sent as OnSelectionChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelection;
	bool awake;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value)
				return;
			mSelection = value;
			if (textLabel != null)
				textLabel.text = value;
			if (awake)
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake()
	{
		awake = true;
	}
}
