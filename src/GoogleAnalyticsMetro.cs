/// <summary>
/// Meets the Google Analytics interface with empty methods, so Windows Store players skip Analytics
/// warnings yet record nothing.
/// </summary>
public class GoogleAnalyticsMetro : IGoogleAnalytics {
    public void Init() {
        
    }

    public void LogEvent(string category, string action, string label, long opt_value) {
        
    }

    public void LogScreen(string screen) {
        
    }

    public void LogException(string message, bool fatal) {
        
    }

    public void Stop() {
        
    }
}
