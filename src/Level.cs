/// <summary>
/// Six levels valued 0 to 5, with Menu as 0 and the default.
/// </summary>
public enum Level
{
	Menu,
	Level0,
	Level1,
	Level2,
	Level0_Network,
	Level0_Education
}
