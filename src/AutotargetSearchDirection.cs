/// <summary>
/// Search directions, with None as 0 and Any fixed at 999.
/// </summary>
public enum AutotargetSearchDirection
{
	None,
	Left,
	Right,
	Up,
	Down,
	Any = 999
}
