/*
 * Machine gun whose spin-up happens inside Shoot. The first shot starts start_shooting with a
 * looped sound and moves FiringStage to 1. A later shot that finds neither start_shooting nor
 * shooting playing starts the shooting clip and looped shoot sound and raises the stage again.
 * Releasing the trigger while shooting is allowed plays end_shooting and the end sound if any
 * stage was reached, then resets the stage.
 */
using UnityEngine;

public class WeaponM2 : Weapon
{
	protected AnimationClip EndCartridge;

	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.M2;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Bullet;
		}
	}

	public override void Init()
	{
		base.Init();
		if (this.GunModel != null)
		{
			// Reads the Animation again after base.Init to find the extra end_cartridge clip.
			this.GunModelAnimation = this.GunModel.animation;
			if (this.GunModelAnimation != null)
			{
				this.EndCartridge = this.GunModelAnimation.GetClip("end_cartridge");
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!InputManager.IsFiringMainWeapon && this.allowToShoot)
		{
			if (this.FiringStage > 0)
			{
				// During a reload, the playing clips are not stopped before end_shooting starts.
				if (!this.isReloading)
				{
					this.GunModelAnimation.Stop();
				}
				this.GunModelAnimation.Play(this.EndFire.name);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
				AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
				AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEndEvent, false, 1f, true, 7, false);
			}
			this.FiringStage = 0;
		}
		if (this.isReloading && this.ReloadingTimeoutPercent <= 0.1f)
		{
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
		}
	}

	protected override void Shoot()
	{
		base.Shoot();
		// start_shooting has just started, so the check below waits until a later shot after it
		// finishes.
		if (this.FiringStage == 0)
		{
			this.GunModelAnimation.Play(this.StartFire.name);
			this.FiringStage++;
			AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootStartEvent, true, 1f, false, 7, false);
		}
		if (this.FiringStage > 0 && !this.GunModelAnimation.IsPlaying(this.StartFire.name) && !this.GunModelAnimation.IsPlaying(this.Shooting.name))
		{
			this.GunModelAnimation.Play(this.Shooting.name);
			this.FiringStage++;
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootStartEvent);
			AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, true, 1f, false, 7, false);
		}
	}
}
