/*
 * Bullet rifle. Each base shot is followed by a brief small camera shake, the shooting clip and a
 * one-shot fire sound.
 */
using UnityEngine;

public class WeaponIWS2000 : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.IWS2000;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Bullet;
		}
	}

	protected override void Shoot()
	{
		base.Shoot();
		GameViewCamera.MakeCameraShake(new Vector3(0.001f, 0.001f, 0.02f), 0.2f, 150f);
		this.GunModelAnimation.Play(this.Shooting.name);
		AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, false, 1f, false, 7, false);
	}
}
