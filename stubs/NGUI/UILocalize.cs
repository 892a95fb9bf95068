// Stand-in for NGUI's UILocalize: sets the UILabel on its object to Localization.Get(key).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	string mKey;
	bool localizing;

	public string key
	{
		get { return mKey; }
		set
		{
			mKey = value;
			Localize();
		}
	}

	public string value
	{
		set
		{
			UILabel lbl = GetComponent<UILabel>();
			if (lbl != null)
				lbl.text = value;
		}
	}

	internal void Localize()
	{
		if (localizing)
			return;
		localizing = true;
		try
		{
			OnLocalize();
		}
		finally
		{
			localizing = false;
		}
	}

	protected virtual void OnLocalize()
	{
		if (!string.IsNullOrEmpty(mKey))
			value = Localization.Get(mKey);
	}

	void OnEnable()
	{
		Localize();
	}

	void Start()
	{
		Localize();
	}
}
