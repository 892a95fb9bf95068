/*
 * Shows a random localized hint, using keys HELPtext_0 through HELPtext_24.
 */
using UnityEngine;

public class HintLabel : UnityBehaviour
{
    public UILabel localize;
	
	public void Show()
	{
        localize.text = Localization.Get("HELPtext_" + Random.Range(0, 25));
	}
}
