// Stand-in for the Facebook SDK's FBResult and callback delegates: the answer that the sign-in stand-in hands to a callback.
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public class FBResult
{
	internal FBResult(string text, string error, Texture2D texture)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }

	public Texture2D Texture { get; private set; }
}
