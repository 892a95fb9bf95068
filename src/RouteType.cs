/// <summary>
/// Five route kinds; Any is 0 and so the default value.
/// </summary>
public enum RouteType
{
	Any,
	Fast,
	Middle,
	Slow,
	Amphibia
}
