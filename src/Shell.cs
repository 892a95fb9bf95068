/*
 * Straight-flying shell. Each Update moves it by speed times the frame delta, then raycasts the
 * same distance ahead of its new position and disables it on the first hit.
 */
using UnityEngine;

public class Shell : ProjectileBase
{
    int forwardOffset = 0;
    static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Shells;

        base.Init(owner, from + direction * forwardOffset, direction, speed, damage * Difficulty.DamageMultiplier);

        Transform.forward = Direction;

        if (RegisterEffects)
        {
            if (!effectRegistered)
                effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    protected override void Update()
    {
        base.Update();
        // Example: speed 500 and a 0.02 second frame give a 10-unit step.
        Vector3 pixelPos = Direction * speed * Time.deltaTime;
        Transform.Translate(pixelPos, Space.World);

        UpdatePhysics(pixelPos.magnitude, true);
    }
}
