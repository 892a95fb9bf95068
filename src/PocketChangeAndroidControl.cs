/*
 * Android form of the rewards control. Each call opens a handle to a Java proxy class, invokes one
 * of its static methods and disposes the handle. The control registers itself as the shared
 * instance on Awake only when enabled, and clears it on destroy only if it still holds itself.
 */
using UnityEngine;

public class PocketChangeAndroidControl : PocketChangeControl
{
	const string PROXY_CLASS_NAME = "com.pocketchange.android.PocketChange";

	protected void Awake()
	{
		if(enabled == true)
			PocketChangeControl.instance = this;
	}
	
	void OnDestroy()
	{
		if(PocketChangeControl.instance == this)
			PocketChangeControl.instance = null;
	}
	
	public override void OpenShop()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(PROXY_CLASS_NAME))
		{
			jc.CallStatic("openShop");
		}
	}
	
	public override void DisplayNotification()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(PROXY_CLASS_NAME))
		{
			jc.CallStatic("displayNotification");
		}
	}
	
	public override void GrantReward(string id, int count)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(PROXY_CLASS_NAME))
		{
			jc.CallStatic("grantReward", id, count);
		}
	}
}
