/*
 * Holds references to the back button's sprites, label and script; Update is empty.
 */
using UnityEngine;

public class IosButtonBackHider : UnityBehaviour
{
	public UISprite backArrow;
	public UISprite backBackground;
	public ButtonBack backScript;
	public UILabel backLabel;
	
	void Update()
	{
	}
}
