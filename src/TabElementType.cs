/// <summary>
/// Eight tab element kinds valued 0 to 7; xxOBSOLETExx still holds 5, so settingsGame stays 6.
/// </summary>
public enum TabElementType
{
	weapon,
	armor,
	modif,
	money,
	settingsContols,
	xxOBSOLETExx,
	settingsGame,
	settingsGraphics
}
