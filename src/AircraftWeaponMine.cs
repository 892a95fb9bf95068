/*
 * A mine placed two units above the targeted ground point. It spins slowly and explodes on its
 * first trigger contact, showing a hit effect and deactivating itself.
 */
using UnityEngine;
public class AircraftWeaponMine : AircraftSupportWeapon
{
    private static bool effectRegistered = false;
    /// <summary>
    /// Prevents a second explosion when OnTriggerEnter and OnTriggerStay both fire; Init clears it
    /// so a reused mine can explode again.
    /// </summary>
    private bool exploded;

    public void Explode()
    {
        if (!exploded)
        {
            exploded = true;
            ProjectileHelper.ShowProjectileHitEffect(this, Transform.position, 11, Vector3.up);
            UnityBehaviour.Active(Transform, false);
        }
    }

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        exploded = false;
        base.Init(owner, from, direction, speed, damage);

        this.ProjectileType = global::ProjectileType.ACSMine;
        Transform.position = this.targetPointOnGround + Vector3.up * 2;
        Transform.up = Vector3.up; 

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(this.ProjectileType, this.HitEffects);
        }
    }

    protected override void Update()
    {
        // Spins around the world up axis by an amount proportional to frame time.
        Transform.RotateAround(Vector3.up, 5f * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        Explode();
    }

    void OnTriggerStay(Collider other)
    {
        Explode();
    }
}
