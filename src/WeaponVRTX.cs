/*
 * Beam weapon powered by the installed shield: it can fire only while a shield with HP above 1
 * exists, and BulletsCount mirrors that HP. Holding fire spins it up through FiringStage. Stage 0
 * plays the rotate animation and sound, stage 1 activates the effect once rotation ends, and stage
 * 2 lets Shoot fire. Releasing resets to 0 with the end animation and sound. The first shot spawns
 * the beam; later shots re-show the same static instance.
 */
using UnityEngine;

public class WeaponVRTX : Weapon
{
	/// <summary>
	/// Shared by all instances and taken from VortexRay.instance after the first spawn.
	/// </summary>
	private static VortexRay VortexProjectile;

	public override PlayersWeapons WeaponType 
	{
		get
		{
			return PlayersWeapons.VRTX;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.VortexRay;
		}
	}

	protected override void Update()
	{
		if (isInited)
		{
			// Recharched
			allowToShoot = Profile.Current.InstalledShield != null && Profile.Current.InstalledShield.HP > 1;

			if (allowToShoot)
			{
				// HP is truncated, e.g. 37.8 gives 37.
				BulletsCount = (int)Profile.Current.InstalledShield.HP;
			}

			UpdateUserControls();

			if (InputManager.IsFiringMainWeapon && allowToShoot)
			{
				if (FiringStage == 0)
				{
					GunModelAnimation.Play(base.Rotate.name);
					AudioManager.PlayAudioClip(WeaponAudioEvents.RotateEvent, false);
					FiringStage ++;
				}
				else if (FiringStage == 1 && !GunModelAnimation.IsPlaying(Rotate.name))
				{
					effShoot.Active(true, true);
					AudioManager.StopAudioClip(WeaponAudioEvents.RotateEvent);
					FiringStage ++;
				}
			}
			else
			{
				// End effects play only if spin-up had started.
				if (FiringStage >= 1)
				{
					GunModelAnimation.Stop();
					GunModelAnimation.Play(EndFire.name);
					AudioManager.StopAudioClip(WeaponAudioEvents.ShootEvent);
					AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEndEvent, false);
				}

				FiringStage = 0;
			}

			if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name))
			{
				AudioManager.PlayAudioClip(WeaponAudioEvents.InstallEvent, false);
			}
		}
	}

	protected override void Fire()
	{
		// No reload gating here; Shoot acts only at stage 2.
		Shoot();
	}

	protected override void Shoot()
	{
		if (FiringStage >= 2)
		{
			if (GameContent.Instance.CurrentLevel != Level.Level1)
			{
				Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], -Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
			}

			GunModelAnimation.Play(Shooting.name);
			AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEvent, true);

			// Energy is checked again here because Fire reaches Shoot directly.
			if (Profile.Current.InstalledShield != null && Profile.Current.InstalledShield.HP > 1)
			{
				if(VortexProjectile == null)
				{
					WeaponManager.Shoot(this, shootEffectPoint.position, Transform.forward, 
						ProjectileHelper.GetProjectilePrefab(ProjectileType), weaponStats.Damage, ProjectileHelper.GetProjectileSpeed(ProjectileType));
					VortexProjectile = VortexRay.instance;
				}
				else
				{
					VortexProjectile.Show(this, shootEffectPoint.position, Transform.forward);
				}
			}
			else
			{
				BBHelper.Show("No energy", false, 5, HelperType.Alba);
				// The stage is left to Update, which stops the beam and its sound and resets it,
				// so the player spins up again once energy returns.
				allowToShoot = false;
			}

			if (GameContent.Instance.CurrentLevel != Level.Level1)
			{
				Transform.Rotate(Turret.ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], Turret.ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
			}
		}
	}
}
