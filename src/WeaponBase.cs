/// <summary>
/// Abstract contract: subclasses report their fraction, player and ground-unit weapon types, and
/// owning unit.
/// </summary>
public abstract class WeaponBase : UnityBehaviour
{
	public abstract WeaponsFraction Fraction
	{
		get;
	}

	public abstract PlayersWeapons GetPlayerWeaponType();
	public abstract GroundUnitsWeapons GetUnitWeaponType();

	public abstract UnitBase GetUnitOwner();
}
