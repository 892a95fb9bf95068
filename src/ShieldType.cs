/// <summary>
/// A single shield kind, Energy, which is therefore also the default.
/// </summary>
public enum ShieldType
{
	Energy
}
