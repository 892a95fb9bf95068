/// <summary>
/// Four weapons fraction values, from Player at 0 through Helicopter at 3.
/// </summary>
public enum WeaponsFraction
{
	Player,
	GroundUnit,
	Support,
	Helicopter
}
