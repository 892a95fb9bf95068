/*
 * Instant beam projectile. Init aims the object and casts once 2000 units ahead, piercing and
 * damaging every helicopter, ground unit and building along the line without disabling itself.
 * Update then fades the beam's tint alpha to zero over timeToAlpha seconds and deactivates the
 * beam.
 */
using UnityEngine;
using Assets.Scripts.Utils;

public class Rail : ProjectileBase
{
    public float timeToAlpha = 2;
    public Color color;
    float elapsedTime;
    int forwardOffset = 0;
    static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Rail;

        // Damage is scaled by the difficulty multiplier before the base stores it. forwardOffset
        // is 0, so the start point is unchanged.
        base.Init(owner, from + direction * forwardOffset, direction, speed, damage * Difficulty.DamageMultiplier);
        Transform.forward = Direction;

        // The single cast passes DisableWhenHit as false, so the beam stays visible for its fade.
        UpdatePhysics(2000f, false);

        elapsedTime = 0;


        if (RegisterEffects)
        {
            if (!effectRegistered)
                effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    protected override void Update()
    {
        base.Update();
        elapsedTime += Time.deltaTime;
        // Alpha falls linearly: with timeToAlpha 2, it is 0.75 after 0.5 seconds and reaches 0 at
        // 2 seconds.
        Renderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, 1 - elapsedTime / timeToAlpha));
        if (elapsedTime > timeToAlpha)
        {
            Active(Transform, false);
        }
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTimeout = 0)
    {
        // RaycastAll returns every collider on the line rather than only the nearest, and their
        // order is not guaranteed.
        RaycastHit[] hits = Physics.RaycastAll(Transform.position, Transform.forward, fwdStepMngt, WorldLayerMask);

        foreach (var hit in hits)
        {
            int whatWeHit = hit.collider.gameObject.layer;

            // An effect is requested for every hit, whatever its layer, including water and decor.
            if (RegisterEffects)
            {
                ProjectileHelper.ShowProjectileHitEffect(this, hit.point, whatWeHit, hit.normal);
            }

            switch (whatWeHit)
            {
                case (int)Layer.EnemyHunters:
                    Helicopter h = hit.collider.gameObject.GetComponent<Helicopter>();
                    if (h != null)
                        h.Hit(this);
                    break;
                case (int)Layer.Ground:
                    GroundUnitBase gub = hit.collider.gameObject.GetComponent<GroundUnitBase>();
                    if (gub != null)
                        gub.Hit(this);
                    break;
                case (int)Layer.Buildings:
                    GroundUnitBuilding bld = hit.collider.gameObject.GetComponent<GroundUnitBuilding>();
                    if (bld != null)
                        bld.Hit(this);
                    break;
            }




            if (DisableWhenHit)
            {
                if (DisableTimeout > 0)
                {
                    enabled = false;
                    UnityBehaviour.Active(Transform, false, DisableTimeout);
                }
                else
                {
                    UnityBehaviour.Active(Transform, false);
                }
            }
        }
    }
}
