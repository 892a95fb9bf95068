using UnityEngine;

/// <summary>
/// Weapon of the player's ally turret: fires at the nearest enemy unit in its range.
/// </summary>
public class SupportWeapon : GroundUnitWeapon
{
    public override WeaponsFraction Fraction
    {
        get { return WeaponsFraction.Support; }
    }

    public new UnitBase Target
    {
        get { return base.Target as UnitBase; }
    }

    protected override IHittable PickTarget()
    {
        return GetNearestUnit();
    }
}
