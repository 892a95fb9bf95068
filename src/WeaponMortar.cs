/*
 * Mortar weapon that predicts where a shell will land and fires it only after a reload delay.
 * While not reloading, each frame turns the barrel, computes the arc's apex from the shell speed
 * and elevation, sphere-casts down from there, and places a pooled hit indicator on the result.
 * Fire hands that indicator the reload timeout and starts reloading. When the reload ends, Update
 * calls Shoot, which spawns the shell. Aim results, the firing flag and the indicator pool are
 * static, so all mortar instances share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponMortar : Weapon
{
	/// <summary>
	/// Set in Fire and cleared when the reload finishes or the weapon is disabled.
	/// </summary>
	public static bool firingNow = false;
	/// <summary>
	/// Divisor in HitTime; at the default of 2, HitTime equals the time to apex.
	/// </summary>
	public static float accelerationTimeForShell = 2;

	/// <summary>
	/// Shared pool; GetHitIndicator reuses inactive entries, and HitIndicatorDestroyed drops
	/// destroyed ones.
	/// </summary>
	private static List<MortarHitIndicator> HitIndicatorsCache = new List<MortarHitIndicator>();

	private static Vector3 maxPoint;
	public static Vector3 MaxPoint
	{
		get
		{
			return maxPoint;
		}
	}

	private static Vector3 endPoint;
	public static Vector3 EndPoint
	{
		get
		{
			return endPoint;
		}
	}

	public static bool Aimed
	{
		get;
		private set;
	}

	public static float HitTime
	{
		get
		{
			// Example: maxYTime 3 s with the default 2 gives 3 * 2 / 2 = 3 s.
			return maxYTime * 2 / accelerationTimeForShell;
		}
	}

	public override PlayersWeapons WeaponType 
	{
		get
		{
			return PlayersWeapons.GAU8;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.MortarShell;
		}
	}

	public static void HitIndicatorDestroyed(MortarHitIndicator mhi)
	{
		HitIndicatorsCache.Remove(mhi);
	}

	public GameObject HitIndicatorPrefab;
	public Transform mortarRotate;
	/// <summary>
	/// x is the minimum and y the maximum barrel angle passed to RotateWithLimits.
	/// </summary>
	public Vector2 maxAngleLimits = new Vector2(-45, 45);

	/// <summary>
	/// Cached once in Init and used only for aim prediction; Shoot reads the speed again.
	/// </summary>
	private float mortarSpeed;
	/// <summary>
	/// Indicator owned while aiming; Fire releases it, so the next aim pass draws a fresh one from
	/// the pool.
	/// </summary>
	private MortarHitIndicator hitIndicator;

	private float mortarUpAngle;
	private float mortarRotationAngle;

	public override void Init()
	{
		base.Init();

		mortarSpeed = ProjectileHelper.GetProjectileSpeed(ProjectileType);
	}

	protected override void Update()
	{
		if (isInited)
		{
			// Recharched
			allowToShoot = !isReloading;

			UpdateUserControls();

			if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name))
			{
				AudioManager.PlayAudioClip(WeaponAudioEvents.InstallEvent, false);
			}

			// While reloading there is no rotation or aiming. The reload animation is kept
			// playing, and the shell leaves only once ReloadingWait ends the reload.
			if (isReloading)
			{
				ReloadingWait();

				if (isReloading && Reload != null && !GunModelAnimation.IsPlaying(Reload.name))
				{
					GunModelAnimation.Play(Reload.name);
				}

				// Checked again after ReloadingWait, so Shoot runs only on the frame the reload
				// finishes.
				if (!isReloading)
				{
					firingNow = false;
					GunModelAnimation.Stop();

					Shoot();
				}
			}
			else
			{
				UpdateMortarRotation();
				UpdateAimPosition();
			}
		}
	}

	protected override void Fire()
	{
		// Needs an indicator from an earlier aim pass; the indicator keeps its countdown after the
		// reference is dropped.
		if (!isReloading && hitIndicator != null)
		{
			reloadingTimeout = weaponStats.ReloadTime;
			firingNow = isReloading = true;
			hitIndicator.Shoot(reloadingTimeout);
			hitIndicator = null;
		}
	}

	protected override void Shoot()
	{
		GunModelAnimation.Play(Shooting.name);
		GameViewCamera.MakeCameraShake(new Vector3(0.01f, 0.01f, 0.02f), 0.1f, 200);

		AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEvent, false);

		Vector3 direction = shootEffectPoint.forward;
		// Scatter, scaled by 0.1 and the difficulty multiplier, is added before normalizing.
		direction += weaponStats.Scatter * 0.1f * Difficulty.Multiplier;

		LastShootedProjectile = WeaponManager.Shoot(this, shootEffectPoint.position, direction.normalized, 
			ProjectileHelper.GetProjectilePrefab(ProjectileType), weaponStats.Damage, ProjectileHelper.GetProjectileSpeed(ProjectileType));
		Profile.Current.Shoot(WeaponType);

		Shader.SetGlobalVector("GunShotPoint", shootEffectPoint.position);
		GunShotColor.a = 1;

		if (effShootSystem != null)
		{
			if (!effShoot.WouldBeActivated()) 
			{
				effShoot.CancelActivate();
			}
			effShoot.Active(true, true);
			effShootSystem.Play();
		}
		AchievementHelper.OnShootWeapon();
	}

	/// <summary>
	/// Time to apex, written by UpdateAimPosition and read by HitTime.
	/// </summary>
	private static float maxYTime;
	private void UpdateMortarRotation()
	{
		// Rotates only during local or network play, and never inside a tunnel.
		if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
		{
			if (!Tonnel.IsInTonnel)
			{
				float rotationAmount = TurretHelper.SelectedTurret.GetRotationAmount(-shootEffectPoint.up, false, shootEffectPoint.position);
				// mortarRotationAngle accumulates the turn about local right, clamped to
				// maxAngleLimits.
				UnityBehaviour.RotateWithLimits(mortarRotate, Vector3.right, rotationAmount, ref mortarRotationAngle, maxAngleLimits.x, maxAngleLimits.y, Space.Self);
			}
		}
	}

	private void UpdateAimPosition()
	{
		Vector3 shootForward = new Vector3(shootEffectPoint.forward.x, 0, shootEffectPoint.forward.z);
		// forward is a unit vector, so its y scales the launch speed to its vertical part.
		float cosUpAngle = shootEffectPoint.forward.y;
		float projectileYSpeed = mortarSpeed * cosUpAngle;
		// Example: speed 50 and y 0.6 give a vertical speed of 30; with acceleration 10, the apex
		// comes at 3 s and (30 - 10 * 3 * 0.5) * 3 = 45 above the muzzle.
		maxYTime = projectileYSpeed / MortarShell.DownAcceleration;
		float maxY = shootEffectPoint.position.y + (projectileYSpeed - MortarShell.DownAcceleration * maxYTime * 0.5f) * maxYTime;

		maxPoint = shootEffectPoint.position + shootEffectPoint.forward * mortarSpeed * maxYTime;
		maxPoint.y = maxY;

		// Mirroring the launch-to-apex vector vertically makes the cast descend at the ascent's
		// slope.
		endPoint = MaxPoint - shootEffectPoint.position;
		endPoint.y = -EndPoint.y;
		endPoint.Normalize();
		RaycastHit hit;
		// Radius 5, range 1000. On a hit, endPoint becomes the impact point; on a miss, it keeps
		// the cast direction and the indicator is hidden.
		Aimed = Physics.SphereCast(MaxPoint, 5, EndPoint, out hit, 1000, 535056);
		if (Aimed)
		{
			endPoint = hit.point;
			ShowEndPoint();
		}
		else
		{
			ShowEndPoint(false);
		}
	}

	/// <summary>
	/// Takes an indicator from the pool on first use, then either places or hides it and refreshes
	/// the aim camera.
	/// </summary>
	private void ShowEndPoint(bool show = true)
	{
		if (hitIndicator == null)
		{
			hitIndicator = GetHitIndicator();
		}

		if (show)
		{
			hitIndicator.Set(EndPoint, HitTime);
		}
		else
		{
			hitIndicator.Hide();
		}

		GameViewCamera.UpdateAimCameraWithMortarGun();
	}

	private MortarHitIndicator GetHitIndicator()
	{
		// The first inactive pooled indicator is reset and reused; a new one is instantiated and
		// pooled only if none is free.
		foreach (MortarHitIndicator mhi in HitIndicatorsCache)
		{
			if (!mhi.IsActive)
			{
				mhi.Reset();
				return mhi;
			}
		}

		MortarHitIndicator result = UnityBehaviour.InstantiateAttach<MortarHitIndicator>(null, HitIndicatorPrefab, true);
		HitIndicatorsCache.Add(result);

		return result;
	}

	void OnDisable()
	{
		// Clears the shared aim and firing state and hides the held indicator without releasing
		// it.
		Aimed = false;
		if (hitIndicator != null)
		{
			hitIndicator.Hide();
		}
		mortarRotationAngle = 0;
		firingNow = false;
	}
}
