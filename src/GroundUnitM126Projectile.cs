/*
 * Instant shell with a trail. It covers the distance to its target point in 0.05 seconds, keeps
 * moving past it, and disables its own Update once the trail's time has passed.
 */
using UnityEngine;

public class GroundUnitM126Projectile : ProjectileBase
{
    public TrailRenderer ProjectileLine;

    Vector3 target;

    private float elapsedTime, time = 0.05f;

    public override void Init(global::WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = global::ProjectileType.Shells;
        base.Init(owner, from, direction, speed, damage);
        enabled = true;

        UnityBehaviour.Active(Transform, false, ProjectileLine.time,true);
    
        particleSystem.Clear();
        particleSystem.Play();

        target = direction;

        Direction = target - Transform.position;
        // Dividing by time makes the shell reach the target in 0.05 s. For example, a target 10
        // units away gives a speed of 200 units per second.
        Direction /= time;

        elapsedTime = 0;
    }

    protected override void Update()
    {
         Transform.Translate(Direction * Time.deltaTime, Space.World);

         if(elapsedTime > ProjectileLine.time)
         {
             enabled = false;
         }
         elapsedTime += Time.deltaTime;
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0)
    {
        
    }
}
