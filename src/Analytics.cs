/*
 * Forwards analytics calls to Google Analytics and Flurry back ends that are picked once from the
 * runtime platform. Android and iOS get both services, Windows Store players get only Google
 * Analytics, and any other platform gets neither. Each public method checks a service for null
 * before calling it, so unsupported platforms never fail. Flurry receives only Init, LogEvent and
 * Stop, while exceptions and screens go to Google alone.
 */
using UnityEngine;

public class Analytics {
    private static IGoogleAnalytics googleAnalytics;
    private static IFlurryAnalytics flurryAnalytics;

    /// <summary>
    /// A static constructor runs once, before the first use of any member, so the chosen services
    /// stay fixed for the whole process.
    /// </summary>
    static Analytics() {
        if (Application.platform == RuntimePlatform.Android) {
            googleAnalytics = new GoogleAnalyticsAndroid();
            flurryAnalytics = new FlurryAnalyticsAndroid();
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            googleAnalytics = new GoogleAnalyticsIOS();
            flurryAnalytics = new FlurryAnalyticsIOS();
        } else if (Application.platform == RuntimePlatform.MetroPlayerARM
                   || Application.platform == RuntimePlatform.MetroPlayerX64
                   || Application.platform == RuntimePlatform.MetroPlayerX86) {
            googleAnalytics = new GoogleAnalyticsMetro();
        }
    }

    public static void Init() {
        if (googleAnalytics != null) {
            googleAnalytics.Init();
        }
        if (flurryAnalytics != null) {
            flurryAnalytics.Init();
        }
    }

    /// <summary>
    /// opt_value reaches only Google, because Flurry takes just category, action and label; the
    /// warning depends on Google alone, even when Flurry still gets the event.
    /// </summary>
    public static void LogEvent(string category, string action, string label, long opt_value) {
        if (googleAnalytics != null) {
            googleAnalytics.LogEvent(category, action, label, opt_value);
        } else {
            Debug.LogWarning("Warning: can't LogEvent cause no implementation of analytics service is available");
        }
        if (flurryAnalytics != null) {
            flurryAnalytics.LogEvent(category, action, label);
        }
    }

    /// <summary>
    /// With no Google implementation the exception is dropped after a warning, since Flurry has no
    /// exception call.
    /// </summary>
    public static void LogException(string message, bool fatal) {
        if (googleAnalytics != null) {
            googleAnalytics.LogException(message, fatal);
        } else {
            Debug.LogWarning("Warning: can't LogEvent cause no implementation of analytics service is available");
        }
    }

    public static void LogScreen(string screen) {
        if (googleAnalytics != null) {
            googleAnalytics.LogScreen(screen);
        } else {
            Debug.LogWarning("Warning: can't LogScreen cause no implementation of analytics service is available");
        }
    }

    public static void Stop() {
        if (googleAnalytics != null) {
            googleAnalytics.Stop();
        } 
        if (flurryAnalytics != null) {
            flurryAnalytics.Stop();
        }
    }
}
