/*
 * Damageable target that exposes an aim point and takes hits by projectile or raw damage.
 */
using UnityEngine;

public interface IHittable
{
	Vector3 AimPoint
	{
		get;
	}

	void Hit(ProjectileBase pr);

	void Hit(float damage);
}
