using UnityEngine;

/// <summary>
/// Flies straight at bullet speed and stops at the first collider.
/// </summary>
public class Bullet : ProjectileBase
{
    static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Bullet;

        base.Init(owner, from, direction, speed, damage * Difficulty.DamageMultiplier);

        Transform.forward = Direction;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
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
