/*
 * Bullet gun whose burst has start, loop and end phases tracked by FiringStage. On the first shot,
 * Shoot plays the start animation and sound. Once both animations are idle, it switches to the
 * looping shooting animation and sound. Update plays the end animation and sound when the trigger
 * is released.
 */
using UnityEngine;

public class WeaponRPK : Weapon
{
	public override PlayersWeapons WeaponType 
	{
		get
		{
			return PlayersWeapons.RPK;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Bullet;
		}
	}

	protected override void Update()
	{
		base.Update();

		// Gated on allowToShoot, so releasing during a reload keeps the stage until shooting is
		// allowed again.
		if (!InputManager.IsFiringMainWeapon && allowToShoot)
		{
			if (FiringStage > 0 )
			{
				GunModelAnimation.Stop();
				GunModelAnimation.Play(EndFire.name);
				AudioManager.StopAudioClip(WeaponAudioEvents.ShootStartEvent);
				AudioManager.StopAudioClip(WeaponAudioEvents.ShootEvent);
				AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEndEvent, false, 1, true);
			}

			FiringStage = 0;
		}


		if (isReloading)
		{
			// Near the end of the reload, when the percent is 0.1 or less, the loop sounds are
			// stopped.
			if (ReloadingTimeoutPercent <= 0.1f)
			{
				AudioManager.StopAudioClip(WeaponAudioEvents.ShootStartEvent);
				AudioManager.StopAudioClip(WeaponAudioEvents.ShootEvent);
			}
		}
	}

	protected override void Shoot()
	{
		base.Shoot();

		if (FiringStage == 0)
		{
			GunModelAnimation.Play(StartFire.name);
			FiringStage ++;

			AudioManager.PlayAudioClip(WeaponAudioEvents.ShootStartEvent, true);
		}

		// Each pass that restarts the shooting animation raises FiringStage again.
		if (FiringStage > 0 && !GunModelAnimation.IsPlaying(StartFire.name) && !GunModelAnimation.IsPlaying(Shooting.name))
		{
			GunModelAnimation.Play(Shooting.name);
			FiringStage ++;

			AudioManager.StopAudioClip(WeaponAudioEvents.ShootStartEvent);
			AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEvent, true);
		}
	}
}
