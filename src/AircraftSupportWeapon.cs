/*
 * Base for support strikes. Init looks up the stats for Type and passes their damage to the
 * projectile base instead of the caller's value. It places the object 400 units behind the main
 * camera, facing the ground point given as direction. Reset deactivates it.
 */
using UnityEngine;

public class AircraftSupportWeapon : ProjectileBase
{
	public AircraftSupportWeaponType Type;
	protected AircraftSupportWeaponInfo Info;
	
	protected Vector3 targetPointOnGround;

	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		Info = AircraftSupportManager.GetAircraftWeaponInfo(Type);
		base.Init(owner, from, direction, speed, Info.Damage);
		this.targetPointOnGround = direction;
		this.Transform.position = GameViewCamera.MainCameraTransform.position - GameViewCamera.MainCameraTransform.forward * 400f;
		this.Transform.forward = (targetPointOnGround - Transform.position).normalized;
		UnityBehaviour.Active(Transform);
		damage = Info.Damage;
	}

	protected override void Update()
	{
		
	}

	public virtual void Reset()
	{
		UnityBehaviour.Active(Transform, false);
	}
}
