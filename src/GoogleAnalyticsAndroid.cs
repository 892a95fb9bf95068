/*
 * Reports events, screens and exceptions to Google Analytics on Android through JNI calls to
 * EasyTracker. The constructor fetches the EasyTracker singleton and the current activity. Init
 * starts activity tracking and fetches the tracker that the log methods use, so they need Init to
 * have run on Android first. Each log call dispatches at once rather than waiting for a batch.
 */
using UnityEngine;

public class GoogleAnalyticsAndroid : IGoogleAnalytics
{

    private AndroidJavaObject EasyTrackerInstance;
    private AndroidJavaObject easyTracker;
    private AndroidJavaClass unityPlayerClass;
    private AndroidJavaClass EasyTrackerClass;
    private AndroidJavaObject currentActivity;
    public GoogleAnalyticsAndroid()
    {
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        EasyTrackerClass = new AndroidJavaClass("com.google.analytics.tracking.android.EasyTracker");
        EasyTrackerInstance = EasyTrackerClass.CallStatic<AndroidJavaObject>("getInstance");
    }

    public void Init()
    {
        // Init and Stop return early off Android, leaving easyTracker unset there.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        EasyTrackerInstance.Call("activityStart", currentActivity);
        easyTracker = EasyTrackerClass.CallStatic<AndroidJavaObject>("getTracker");
    }

    public void LogEvent(string category, string action, string label, long opt_value)
    {
        // The value is wrapped in a java.lang.Long object before the trackEvent call, which takes
        // the value as a Java object.
        AndroidJavaObject opt_valueLong = new AndroidJavaObject("java.lang.Long", opt_value);

        easyTracker.Call("trackEvent", category, action, label, opt_valueLong);
        EasyTrackerInstance.Call("dispatch");
    }

    public void LogScreen(string screen)
    {
        // Screen names get a " - Android" suffix to mark the platform.
        easyTracker.Call("trackView", screen + " - Android");
        EasyTrackerInstance.Call("dispatch");
    }

    public void LogException(string message, bool fatal)
    {
        easyTracker.Call("trackException", message, fatal);
        EasyTrackerInstance.Call("dispatch");
    }

    public void Stop()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        EasyTrackerInstance.Call("activityStop", currentActivity);
    }
}
