using UnityEngine;

/// <summary>
/// Mortar shell: leaves the barrel at its speed and falls on a ballistic path to the first collider.
/// </summary>
public class MortarShell : ProjectileBase
{
    /// <summary>
    /// Fall acceleration of the shell; the mortar's aim and the auto-aim compute the same path with it.
    /// </summary>
    public static float DownAcceleration = 9.81f;
    static bool effectRegistered = false;
    Vector3 velocity;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.MortarShell;

        base.Init(owner, from, direction, speed, damage * Difficulty.DamageMultiplier);

        velocity = Direction * this.speed;
        Transform.forward = Direction;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    protected override void Update()
    {
        base.Update();
        velocity.y -= DownAcceleration * Time.deltaTime;
        Direction = velocity.normalized;
        Transform.forward = Direction;
        Vector3 step = velocity * Time.deltaTime;
        Transform.Translate(step, Space.World);
        UpdatePhysics(step.magnitude);
    }
}
