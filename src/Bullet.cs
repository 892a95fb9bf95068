/*
 * Sets up a straight-flying projectile. Init fixes its type through the overridable Kind, scales
 * damage by the difficulty, faces it along its direction and registers its type's hit effects
 * once. Update then moves it each frame and passes the distance moved to UpdatePhysics.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies straight at bullet speed and stops at the first collider.
/// </summary>
public class Bullet : ProjectileBase
{
    static HashSet<ProjectileType> effectRegistered = new HashSet<ProjectileType>();

    protected virtual ProjectileType Kind
    {
        get { return ProjectileType.Bullet; }
    }

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = Kind;

        base.Init(owner, from, direction, speed, damage * Difficulty.DamageMultiplier);

        Transform.forward = Direction;

        // A type is recorded only when registration succeeds, so a failed registration is tried
        // again on the next Init.
        if (RegisterEffects && !effectRegistered.Contains(ProjectileType) && ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects))
        {
            effectRegistered.Add(ProjectileType);
        }
    }

    protected override void Update()
    {
        base.Update();
        Vector3 step = Direction * speed * Time.deltaTime;
        Transform.Translate(step, Space.World);
        UpdatePhysics(step.magnitude);
    }
}
