/*
 * Implements the Flurry interface with methods that return at once, so calls have no effect.
 */
using UnityEngine;

public class FlurryAnalyticsWP8 : IFlurryAnalytics {
    public void Init() {
        
    }

    public void LogEvent(string category, string action, string label) {
        
    }

    public void Stop() {
        
    }
}
