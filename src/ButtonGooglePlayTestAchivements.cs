using UnityEngine;

/// <summary>
/// Opens the Google Play achievements view.
/// </summary>
public class ButtonGooglePlayTestAchivements : UnityBehaviour {
	
	void OnClick()
	{
		GooglePlay.ShowAchievements();
	}

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
