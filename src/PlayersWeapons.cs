/// <summary>
/// Player weapons valued 0 to 10, then PlasmaGun fixed at 12, so 11 is skipped.
/// </summary>
public enum PlayersWeapons
{
	RPK,
	M2,
	Minigun,
	LaserMinigun,
	GAU8,
	PTGun,
	Howitzer,
	RocketLauncher,
	GaussianGun,
	IWS2000,
	VRTX,
	PlasmaGun = 12
}
