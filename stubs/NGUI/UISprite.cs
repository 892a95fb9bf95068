// Stand-in for NGUI's UISprite: keeps its atlas, sprite name and fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}
