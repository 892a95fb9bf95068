/*
 * Continuous ray weapon. Each shot plays the shooting clip and a looped shoot sound, and Update
 * stops both and resets FiringStage as soon as the trigger is released or shooting is blocked.
 */
using UnityEngine;

public class WeaponLaserMinigun : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.LaserMinigun;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Ray;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (this.GunModelAnimation.IsPlaying(this.Shooting.name) && (!InputManager.IsFiringMainWeapon || !this.allowToShoot))
		{
			this.GunModelAnimation.Stop();
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
			this.FiringStage = 0;
		}
		// The looped sound is also cut during the first tenth of a reload.
		if (this.isReloading && this.ReloadingTimeoutPercent <= 0.1f)
		{
			AudioManager.StopAudioClip(this.WeaponAudioEvents.ShootEvent);
		}
	}

	protected override void Shoot()
	{
		base.Shoot();
		this.GunModelAnimation.Play(this.Shooting.name);
		AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, true, 1f, false, 7, false);
	}
}
