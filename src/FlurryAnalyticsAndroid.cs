/*
 * Sends analytics to the Android Flurry SDK through JNI. The constructor reads the current
 * activity from UnityPlayer, which the session start and end calls then pass to the static
 * FlurryAgent methods.
 */
using UnityEngine;

public class FlurryAnalyticsAndroid : IFlurryAnalytics
{
    private AndroidJavaClass FlurryAgentClass;
    private AndroidJavaClass unityPlayerClass;
    private AndroidJavaObject currentActivity;
    
    private string appId = "YOUR_FLURRY_API_KEY";

    public FlurryAnalyticsAndroid()
    {
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        FlurryAgentClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
    }

    public void Init()
    {
        FlurryAgentClass.CallStatic("onStartSession", this.currentActivity, appId);
    }

    public void LogEvent(string category, string action, string label)
    {
        // The three parts are joined into one event name, for example "Shop", "Buy", "Gem" becomes
        // "Shop - Buy - Gem".
        FlurryAgentClass.CallStatic("logEvent", category + " - " + action + " - " + label);
    }

    public void Stop()
    {
        FlurryAgentClass.CallStatic("onEndSession", this.currentActivity);
    }
}
