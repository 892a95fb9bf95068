using UnityEngine;

/// <summary>
/// Fragmentation shell: flies straight; its hit effect damages everything around the hit.
/// </summary>
public class FShells : ProjectileBase
{
    static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.FShells;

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
