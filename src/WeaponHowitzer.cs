/*
 * Fires FShells projectiles. After each base shot it replays the shooting clip, shakes the camera
 * lightly and plays the fire sound once.
 */
using UnityEngine;

public class WeaponHowitzer : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.Howitzer;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.FShells;
		}
	}

	protected override void Shoot()
	{
		base.Shoot();
		this.GunModelAnimation.Play(this.Shooting.name);
		GameViewCamera.MakeCameraShake(new Vector3(0.05f, 0.05f, 0.1f), 0.3f, 50f);
		AudioManager.PlayAudioClip(this.WeaponAudioEvents.ShootEvent, false, 1f, false, 7, false);
	}
}
