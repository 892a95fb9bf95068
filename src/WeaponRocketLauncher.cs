/*
 * Rocket launcher that locks onto a target after its forward ray stays on one collider on layer 9
 * or 11 for lockTime seconds. Each Update, after the base update, undoes the zoom rotation outside
 * Level1, raycasts, and updates the aim point, tracked collider, timer and lock. It then reapplies
 * the rotation. Shoot passes the locked transform, possibly null, to the rocket just fired.
 */
using UnityEngine;

public class WeaponRocketLauncher : Weapon
{
	/// <summary>
	/// Last ray hit; left unchanged when the ray misses.
	/// </summary>
	private Vector3 aimPoint = Vector3.zero;
	private Collider aimColider;
	/// <summary>
	/// Seconds the current collider has stayed under the ray.
	/// </summary>
	private float aimTime;

	public float lockTime = 1;


	public override PlayersWeapons WeaponType 
	{
		get
		{
			return PlayersWeapons.RocketLauncher;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Rocket;
		}
	}

	public Vector3 AimPoint
	{
		get
		{
			return aimPoint;
		}
	}

	public float LockTimePercent
	{
		get
		{
			// Returns 1 when locked, aimTime / lockTime while tracking (lockTime 1 with 0.4 s
			// gives 0.4), and -1 when nothing is tracked.
			if (Locked) 
			{
				return 1;
			}

			if (aimColider != null)
			{
				return aimTime / lockTime;
			}

			return -1;
		}
	}

	public bool Locked
	{
		get;
		private set;
	}

	public Transform LockedOnTransform
	{
		get;
		private set;
	}

	protected override void Shoot()
	{
		base.Shoot();

		if (LastShootedProjectile != null)
		{
			LastShootedProjectile.SetLockedOntarget(LockedOnTransform);
		}

		AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEvent, false);
	}

	protected override void Update()
	{
		base.Update();

		if (GameContent.Instance.CurrentLevel != Level.Level1)
		{
			// Negative angle here and positive at the end, so the ray uses the unzoomed forward.
			Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], -Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
		}

		RaycastHit hit;
		if (Physics.Raycast(shootEffectPoint.position, Transform.forward, out hit, 1000, 535056))
		{
			int hitLayer = hit.collider.gameObject.layer;
			// Only layers 9 and 11 can be locked; any other hit drops tracking and lock.
			if (hitLayer == 11 || hitLayer == 9)
			{
				if (aimColider == null)
				{
					aimColider = hit.collider;
				}

				// A different collider resets tracking, so the next frame starts timing the new
				// one from zero.
				if (aimColider == hit.collider)
				{
					aimTime += Time.deltaTime;
					// The lock is taken once; aimTime keeps growing afterwards.
					if (aimTime >= lockTime && !Locked)
					{
						Locked = true;
						LockedOnTransform = aimColider.gameObject.transform;
					}
				}
				else
				{
					aimColider = null;
					aimTime = 0;
					Locked = false;
					LockedOnTransform = null;
				}
			}
			else
			{
				aimColider = null;
				aimTime = 0;
				Locked = false;
				LockedOnTransform = null;
			}

			aimPoint = hit.point;
		}
		else
		{
			aimColider = null;
			aimTime = 0;
			Locked = false;
			LockedOnTransform = null;
		}

		if (GameContent.Instance.CurrentLevel != Level.Level1)
		{
			Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
		}
	}
}
