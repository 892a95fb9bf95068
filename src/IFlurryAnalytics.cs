/// <summary>
/// Analytics sink with start and stop members and three-string event logging.
/// </summary>
public interface IFlurryAnalytics
{
	void Init();

	void LogEvent(string category, string action, string label);

	void Stop();
}
