/*
 * Bullet minigun that spins up before firing. Update plays the rotate clip at stage 0 and the
 * start clip and looped start sound once rotate ends. It moves to stage 3 when start_shooting
 * ends. Below stage 2, Fire and Shoot do nothing. Releasing the trigger from stage 2 or higher
 * plays end_shooting and the end sound, and any release resets the stage to 0.
 */
using UnityEngine;

public class WeaponMinigun : Weapon
{
	private float timeTo;

	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.Minigun;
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
		// Firing inside base.Update uses the previous frame's stage.
		base.Update();
		if (InputManager.IsFiringMainWeapon && this.allowToShoot)
		{
			if (this.FiringStage == 0)
			{
				this.GunModelAnimation.Play(this.Rotate.name);
				this.FiringStage++;
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.RotateEvent, false, 1f, false, 7, false);
			}
			else if (this.FiringStage == 1 && !this.GunModelAnimation.IsPlaying(this.Rotate.name))
			{
				UnityBehaviour.Active(this.effShoot, true, true);
				this.GunModelAnimation.Play(this.StartFire.name);
				this.FiringStage++;
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootStartEvent, true, 1f, false, 7, false);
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
		// The looping fire sounds are stopped during the first tenth of a reload.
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
			// At stage 3, the shooting clip and looped shoot sound start only when the clip is not
			// already playing.
			if (this.FiringStage > 2 && !this.GunModelAnimation.IsPlaying(this.Shooting.name))
			{
				this.GunModelAnimation.Play(this.Shooting.name);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, true, 1f, false, 7, false);
			}
		}
	}
}
