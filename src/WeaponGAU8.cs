/*
 * Shell cannon that must spin up before firing. Update moves FiringStage from 0 to 1 by playing
 * the rotate clip. It moves to 2 when rotate ends, starting start_shooting with a looped start
 * sound, and to 3 when start_shooting ends. Fire and Shoot do nothing below stage 2. Releasing the
 * trigger or losing allowToShoot at stage 2 or higher plays end_shooting and the end sound, and
 * any release resets the stage to 0.
 */
using UnityEngine;

public class WeaponGAU8 : Weapon
{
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
			return global::ProjectileType.Shells;
		}
	}

	protected override void Update()
	{
		// base.Update calls Fire before this frame's stage change, so firing uses the stage from
		// the previous frame.
		base.Update();
		if (InputManager.IsFiringMainWeapon && this.allowToShoot)
		{
			if (this.FiringStage == 0)
			{
				this.GunModelAnimation.Play(this.Rotate.name);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.RotateEvent, false, 1f, false, 7, false);
				this.FiringStage++;
			}
			else if (this.FiringStage == 1 && !this.GunModelAnimation.IsPlaying(this.Rotate.name))
			{
				UnityBehaviour.Active(this.effShoot, true, true);
				this.GunModelAnimation.Play(this.StartFire.name);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.RotateEvent);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootStartEvent, true, 1f, false, 7, false);
				this.FiringStage++;
			}
			else if (this.FiringStage == 2 && !this.GunModelAnimation.IsPlaying(this.StartFire.name))
			{
				this.FiringStage++;
			}
		}
		else
		{
			if (this.FiringStage >= 2)
			{
				this.GunModelAnimation.Stop();
				this.GunModelAnimation.Play(this.EndFire.name);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEndEvent, false, 1f, false, 7, false);
			}
			this.FiringStage = 0;
		}
		// In the first tenth of a reload, the looping fire sounds are stopped.
		if (this.isReloading && this.ReloadingTimeoutPercent <= 0.1f)
		{
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
		}
	}

	protected override void Fire()
	{
		if (this.FiringStage >= 2)
		{
			base.Fire();
		}
	}

	protected override void Shoot()
	{
		if (this.FiringStage >= 2)
		{
			base.Shoot();
			if (this.effShootSystem != null)
			{
				UnityBehaviour.Active(this.effShoot, true, true);
				this.effShootSystem.Play();
			}
			// At stage 3, the shooting clip and looped shoot sound restart only when the clip is
			// not already playing.
			if (this.FiringStage > 2 && !this.GunModelAnimation.IsPlaying(this.Shooting.name))
			{
				this.GunModelAnimation.Play(this.Shooting.name);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, true, 1f, false, 7, false);
			}
		}
	}
}
