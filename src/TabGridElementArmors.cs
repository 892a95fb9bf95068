/// <summary>
/// Nine entries valued 0 to 8; the shared names sit two above their AircraftSupportWeaponType
/// values.
/// </summary>
public enum TabGridElementArmors
{
	ShieldEnergy,
	KBooster,
	Artillery,
	Rockets,
	LaserBeam,
	EMP,
	Mine,
	TurretSupport,
	MindControl
}
