/// <summary>
/// Three quality levels: Full as 0, Half as 1, Quater as 2.
/// </summary>
public enum Quality
{
	Full,
	Half,
	Quater
}
