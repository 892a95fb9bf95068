/*
 * Shows the retry button on the failure screen except on Level0_Network, where Awake hides it.
 */
using UnityEngine;

[AddComponentMenu("Gui/Controls/StageFailed")]
public class StageFailed : UnityBehaviour {
	
	public GameObject RetryButton;
	
	void Awake()
	{
		if(GameContent.Instance.CurrentLevel == Level.Level0_Network)
		{
			UnityBehaviour.Active(RetryButton.transform, false, true);
		}
		else
		{
			UnityBehaviour.Active(RetryButton.transform, true, true);
		}
	}
}
