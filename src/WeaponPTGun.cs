/// <summary>
/// Shell-firing player gun; Shoot runs the base shot, then adds a short camera shake, the shooting
/// animation and a shoot sound.
/// </summary>
public class WeaponPTGun : Weapon
{
	public override PlayersWeapons WeaponType 
	{
		get
		{
			return PlayersWeapons.PTGun;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return global::ProjectileType.Shells;
		}
	}

	protected override void Shoot()
	{
		base.Shoot();
		GameViewCamera.MakeCameraShake(new UnityEngine.Vector3(0.001f, 0.001f, 0.02f), 0.2f, 150);
		GunModelAnimation.Play(Shooting.name);
		AudioManager.PlayAudioClip(WeaponAudioEvents.ShootEvent, false, 1, false, 7, true);
	}
}
