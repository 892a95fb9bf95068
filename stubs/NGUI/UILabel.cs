// Stand-in for NGUI's UILabel: keeps its text and effect colour.
using UnityEngine;

public class UILabel : UIWidget
{
	public Color effectColor = Color.black;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
