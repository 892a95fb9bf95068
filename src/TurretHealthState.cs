/// <summary>
/// Four turret health states, from Full at 0 through HighBiten at 3.
/// </summary>
public enum TurretHealthState
{
	Full,
	LowBiten,
	MediumBiten,
	HighBiten
}
