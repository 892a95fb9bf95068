/*
 * Artillery shell that flies a timed arc from the firing point to a target point, then damages the
 * owning weapon's target. Init precomputes a constant velocity toward the target and a separate
 * upward velocity. Update adds both every frame and ends the flight after time seconds.
 */
using UnityEngine;

public class GroundUnitArtilleryProjectile : ProjectileBase
{
    private Vector3 centerPoint;
    private Vector3 Vx;
    private Vector3 Vy;
    private Vector3 startVy;

    private float elapsedTime, time = 1f;
    private bool stopMove = false;

    public override void Init(global::WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = global::ProjectileType.Artillery;
        base.Init(owner, from, direction, speed, damage);
        Vector3 shDir = Vector3.up;
        if (owner.Fraction == WeaponsFraction.GroundUnit)
        {
            var unitOwner = (global::GroundUnitWeapon)owner;
            shDir = unitOwner.ShootingDirection;
        }

        Transform.forward = shDir;

        // The direction argument is used as the landing point. The reference peak sits above the
        // midpoint, raised by the launch-to-target distance.
        centerPoint = (from + direction) / 2f;
        centerPoint.y += (direction - from).magnitude;

        Vx = (direction - from) / time;
        Vy = (centerPoint - from) / (time * 0.5f);
        Vy.x = 0;
        Vy.z = 0;

        startVy = Vy;
        elapsedTime = 0;

        stopMove = false;

        particleSystem.Clear();
        particleSystem.Stop();
        particleSystem.Play();
    }

    protected override void Update()
    {
        if (!stopMove)
        {
            Transform.Translate(Vx * Time.deltaTime, Space.World);
            Transform.Translate(Vy * Time.deltaTime, Space.World);

            // Vertical speed falls linearly: it is zero at time/2 and -startVy at time. For
            // example, with time 1 and a flight from the origin to (10,0,0), Vy starts at 20 and
            // drops by 40 per second, so the shell lands back at launch height.
            Vy -= startVy * Time.deltaTime / (time * 0.5f);

            elapsedTime += Time.deltaTime;

            if (elapsedTime > time)
            {
                UnityBehaviour.Active(Transform, false, 3f,true);
                stopMove = true;
                HitTarget();
            }
        }
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0)
    {

    }
     
    private void HitTarget()
    {
		if(Owner.Fraction == WeaponsFraction.GroundUnit)
		{
			// Damage comes from the weapon's Info, not from the damage argument passed to Init.
			var owner = (GroundUnitWeapon)Owner;
			if(owner != null && owner.Owner != null && owner.Target != null)
				owner.Target.Hit(owner.Info.WeaponDamage);
		}
    }
    
}
