/// <summary>
/// Analytics sink that also logs a numeric event value, screens and exceptions.
/// </summary>
public interface IGoogleAnalytics
{
	void Init();

	void LogEvent(string category, string action, string label, long opt_value);

	void LogScreen(string screen);

	void LogException(string message, bool fatal);

	void Stop();
}
