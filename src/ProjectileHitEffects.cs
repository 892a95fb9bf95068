using UnityEngine;

/// <summary>
/// Hit effect prefabs of a projectile per surface, and how many of each may live at once.
/// </summary>
public class ProjectileHitEffects : MonoBehaviour
{
    public GameObject ProjectileHitUnit;
    public GameObject ProjectileHitGround;
    public GameObject ProjectileHitWater;
    public GameObject ProjectileHitShield;
    public int MaxAllowedEffects = 10;
}
