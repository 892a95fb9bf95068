/*
 * On Android or iOS, adds the matching PocketChange control and keeps this component across scene
 * loads; on any other platform, destroys the whole object.
 */
using UnityEngine;

public class PocketChangePlayerControl : UnityBehaviour 
{
	void Awake()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			gameObject.AddComponent<PocketChangeAndroidControl>();
			DontDestroyOnLoad(this);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			gameObject.AddComponent<PocketChangeIosControl>();
			DontDestroyOnLoad(this);
		}
		else
			Destroy(this.gameObject);
	}
}
