using UnityEngine;

/// <summary>
/// Opens the Google Play leaderboards view.
/// </summary>
public class ButtonGooglePlayTestLeaderboards : UnityBehaviour {
	
	void OnClick()
	{
		GooglePlay.ShowLeaderboards();
	}

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
