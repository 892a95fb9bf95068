/// <summary>
/// Seven support weapon kinds, valued 0 to 6 in declared order.
/// </summary>
public enum AircraftSupportWeaponType
{
	Artillery,
	Rockets,
	LaserBeam,
	EMP,
	Mine,
	TurretSupport,
	MindControl
}
