/// <summary>
/// Three log levels: ErrorsOnly as 0, Informational as 1, Full as 2.
/// </summary>
public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}
