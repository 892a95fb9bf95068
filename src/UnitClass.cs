/// <summary>
/// Eleven unit classes valued 0 to 10; Unknown is 0 and the default.
/// </summary>
public enum UnitClass
{
	Unknown,
	Infantry,
	Engineer,
	BTP,
	WarCar,
	Tank,
	Destroyer,
	Artillery,
	Helicopter,
	Ship,
	Boss
}
