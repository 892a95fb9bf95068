using UnityEngine;

/// <summary>
/// Flies straight, or homes in on the target the launcher locked on, and stops at the first collider.
/// </summary>
public class Rocket : ProjectileBase
{
    /// <summary>
    /// How fast the rocket turns to its locked target, per second.
    /// </summary>
    public float Homing = 5f;
    static bool effectRegistered = false;
    Transform lockedOn;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Rocket;

        base.Init(owner, from, direction, speed, damage * Difficulty.DamageMultiplier);

        Transform.forward = Direction;
        lockedOn = null;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    public override void SetLockedOntarget(Transform lockon)
    {
        lockedOn = lockon;
    }

    protected override void Update()
    {
        base.Update();
        if (lockedOn != null && lockedOn.gameObject.activeSelf)
        {
            Direction = Vector3.Lerp(Direction, (lockedOn.position - Transform.position).normalized, Mathf.Clamp01(Homing * Time.deltaTime)).normalized;
            Transform.forward = Direction;
        }
        Vector3 step = Direction * speed * Time.deltaTime;
        Transform.Translate(step, Space.World);
        UpdatePhysics(step.magnitude);
    }
}
