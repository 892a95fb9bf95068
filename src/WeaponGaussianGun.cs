/*
 * Rail weapon. After each base shot it plays the shooting clip, a strong camera shake and a
 * one-shot fire sound; Update adds nothing to the base class.
 */
using UnityEngine;

public class WeaponGaussianGun : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.GaussianGun;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Rail;
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void Shoot()
	{
		base.Shoot();
		this.GunModelAnimation.Play(this.Shooting.name);
		GameViewCamera.MakeCameraShake(new Vector3(0.07f, 0.07f, 0.9f), 0.3f, 50f);
		AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, false, 1f, false, 7, false);
	}
}
