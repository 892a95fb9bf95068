/*
 * iOS form of IFlurryAnalytics; every method is empty, so the calls do nothing.
 */
using UnityEngine;

public class FlurryAnalyticsIOS : IFlurryAnalytics
{
    public FlurryAnalyticsIOS()
    {
    }

    public void Init()
    {
    }

    public void LogEvent(string category, string action, string label)
    {
    }

    public void Stop()
    {
    }
}
