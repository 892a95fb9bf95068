/// <summary>
/// iOS form of IGoogleAnalytics with every method empty, so its analytics calls do nothing.
/// </summary>
public class GoogleAnalyticsIOS : IGoogleAnalytics
{

    public GoogleAnalyticsIOS()
    {
    }

    public void Init()
    {
    }

    public void LogEvent(string category, string action, string label, long opt_value)
    {
    }

    public void LogScreen(string screen)
    {
    }

    public void LogException(string message, bool fatal)
    {
    }

    public void Stop()
    {
    }

}
