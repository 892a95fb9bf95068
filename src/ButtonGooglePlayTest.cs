using UnityEngine;

/// <summary>
/// Button with no click behaviour.
/// </summary>
public class ButtonGooglePlayTest : UnityBehaviour {
	
	void OnClick()
	{
	}

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
