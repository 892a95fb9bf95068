/// <summary>
/// Ten ground unit weapon kinds, valued 0 to 9 in declared order.
/// </summary>
public enum GroundUnitsWeapons
{
	m16,
	m134Minigun,
	BrauningM2,
	m256,
	m126,
	UUR,
	ak74,
	kpvt,
	a46,
	a64
}
