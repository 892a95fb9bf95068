/*
 * Lets a hit on this object set off an AircraftWeaponMine on the same GameObject, and does nothing
 * if there is none.
 */
using UnityEngine;

public class Explodable : UnityBehaviour
{
    private AircraftWeaponMine mine;

    private void Awake()
    {
        mine = gameObject.GetComponent<AircraftWeaponMine>();
    }

    public void Hit()
    {
        if (mine != null)
        {
            mine.Explode();
        }
    }
}
