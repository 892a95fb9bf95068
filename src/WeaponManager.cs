/*
 * Singleton manager for player weapons. On Awake it registers itself, loads the last unique weapon
 * id and instantiates one inactive copy of every weapon prefab, keyed by weapon type. Shoot and
 * ShootMultiplayer pool projectiles per weapon type: they reuse an inactive one, grow the pool up
 * to a cap of 100 by default, and past that recycle the oldest. Weapon switching walks the
 * profile's weapon list with a static index and hands the preloaded weapon's transform to the
 * selected turret. ShootMultiplayer also plays a throttled shot sound for the other player's fire.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using UnityEngine;
using System;

public class WeaponManager : UnityBehaviour
{
	/// <summary>
	/// Static index into Profile.Current.Weapons used by NextWeapon and PreviousWeapon. It wraps in
	/// both directions.
	/// </summary>
	private static int WeaponsIndexer;
	/// <summary>Loaded weapons</summary>
	public static Dictionary<PlayersWeapons, Weapon> PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();
	private static int MaximumAllowedProjectilesDefault = 100;
	/// <summary>
	/// Weapon types without an entry here use MaximumAllowedProjectilesDefault.
	/// </summary>
	private static Dictionary<PlayersWeapons, int> MaximumAllowedGameObjects = new Dictionary<PlayersWeapons, int>();
	/// <summary>
	/// Projectile pools per weapon type. Init recreates this dictionary.
	/// </summary>
	private static Dictionary<PlayersWeapons, List<ProjectileBase>> ProjectilesByWeapon = new Dictionary<PlayersWeapons, List<ProjectileBase>>();
	private static int lastUniqueWeaponId;

	/// <summary>
	/// Time.time of the last remote shot sound. It throttles to one sound per second across all
	/// weapon types.
	/// </summary>
	private static float multiplayerShotAudioDelay = 0;

	private static readonly Dictionary<PlayersWeapons, AudioEvent> WeaponAudioEvents = new Dictionary<PlayersWeapons, AudioEvent>
	{
		{ PlayersWeapons.GAU8, AudioEvent.FireGAU8Shot },
		{ PlayersWeapons.GaussianGun, AudioEvent.FireGaussian },
		{ PlayersWeapons.Howitzer, AudioEvent.FireHowitzer },
		{ PlayersWeapons.IWS2000, AudioEvent.IWS2000shot },
		{ PlayersWeapons.LaserMinigun, AudioEvent.FireLaserMinigun },
		{ PlayersWeapons.M2, AudioEvent.FireM2Shot },
		{ PlayersWeapons.Minigun, AudioEvent.FireMinigunShot },
		{ PlayersWeapons.PlasmaGun, AudioEvent.FirePlasmaGun },
		{ PlayersWeapons.PTGun, AudioEvent.FirePTGun },
		{ PlayersWeapons.RocketLauncher, AudioEvent.FireRocketLauncher },
		{ PlayersWeapons.RPK, AudioEvent.FireRPKShot },
		{ PlayersWeapons.VRTX, AudioEvent.FireVRTX }
	};

	/// <summary>
	/// Priority passed to AudioManager with each remote shot sound.
	/// </summary>
	private static readonly Dictionary<PlayersWeapons, int> WeaponAudioPriority = new Dictionary<PlayersWeapons, int>
	{
		{ PlayersWeapons.GAU8, 35 },
		{ PlayersWeapons.GaussianGun, 35 },
		{ PlayersWeapons.Howitzer, 35 },
		{ PlayersWeapons.IWS2000, 35 },
		{ PlayersWeapons.LaserMinigun, 35 },
		{ PlayersWeapons.M2, 35 },
		{ PlayersWeapons.Minigun, 35 },
		{ PlayersWeapons.PlasmaGun, 35 },
		{ PlayersWeapons.PTGun, 35 },
		{ PlayersWeapons.RocketLauncher, 35 },
		{ PlayersWeapons.RPK, 35 },
		{ PlayersWeapons.VRTX, 35 }
	};

	public List<GameObject> WeaponsPrefabs = new List<GameObject>();
	
	public static WeaponManager Instance { get; private set; }
	
	/// <summary>
	/// Each read increments and saves the counter, so reading it twice consumes two ids. Init seeds
	/// it from ProfileManager.
	/// </summary>
	public static int NextUniqueWeaponId
	{
		get
		{
			lastUniqueWeaponId++;
			ProfileManager.SetLastWeaponUniqueId(lastUniqueWeaponId);
			return lastUniqueWeaponId;
		}
	}
	
	/// <summary>Shoot with a weapon </summary>
	public static ProjectileBase Shoot(Weapon weapon, Vector3 from, Vector3 direction, GameObject projectilePrefab, float projectileDamage, float projectileSpeed)
	{
		// Outside the campaign, damage is scaled by the booster multiplier before the projectile
		// is initialised: 40 at a multiplier of 1.5 gives 60.
		if (!MissionManager.IsCampaign)
		{
			projectileDamage *= KinematicBooster.GetDamageMultiplier(weapon.WeaponType);
		}
		if (ProjectilesByWeapon.ContainsKey(weapon.WeaponType))
		{
			int maxForWeapon = MaximumAllowedProjectilesDefault;
			if (MaximumAllowedGameObjects.ContainsKey(weapon.WeaponType))
			{
				maxForWeapon = MaximumAllowedGameObjects[weapon.WeaponType];
			}
			List<ProjectileBase> pbs = ProjectilesByWeapon[weapon.WeaponType];
			// The first inactive projectile is reused, so the pool grows only while every pooled
			// projectile is active.
			foreach (ProjectileBase pb in pbs)
			{
				if (!pb.IsActive)
				{
					pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
					return pb;
				}
			}
			if (pbs.Count < maxForWeapon)
			{
				// The projectile is initialised before it is added. A prefab without
				// ProjectileBase returns null and leaves the pool unchanged.
				ProjectileBase pb = ((GameObject)Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
				if (pb == null)
				{
					Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
					return null;
				}
				pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
				pbs.Add(pb);
				return pb;
			}
			else
			{
				// At the cap, the oldest projectile at index 0 gets CheckInfiniteHit, is
				// reinitialised for the new shot and moved to the end. With a cap of 100, the
				// 101st concurrent shot reuses the first.
				pbs[0].CheckInfiniteHit();
				pbs.Add(pbs[0]);
				pbs[pbs.Count - 1].Init(weapon, from, direction, projectileSpeed, projectileDamage);
				pbs.RemoveAt(0);
				return pbs[pbs.Count - 1];
			}
		}
		else
		{
			// The first shot of a type creates its list. If the prefab lacks the component, the
			// list stays empty and later calls take the branch above.
			ProjectilesByWeapon.Add(weapon.WeaponType, new List<ProjectileBase>());
			ProjectileBase pb = ((GameObject)Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
			if (pb == null)
			{
				Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
				return null;
			}
			pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
			ProjectilesByWeapon[weapon.WeaponType].Add(pb);
			return pb;
		}
	}

	public static ProjectileBase ShootMultiplayer(PlayersWeapons weaponType, Vector3 from, Vector3 direction, GameObject projectilePrefab, float projectileDamage, float projectileSpeed, int isFirstPlayer)
	{
		Debug.Log (weaponType);
		// Requires PreLoadWeapons to have loaded this type, since the dictionary indexer throws
		// for a missing key.
		Weapon weapon = PreLoadedWeapons[weaponType];

		// Sound plays only for shots from the other player, comparing the flag as 0 or 1 with the
		// local one, and at most once per second.
		if (isFirstPlayer != Convert.ToInt32 (NetworkManager.Instance.IsFirstPlayer) && Time.time - multiplayerShotAudioDelay >= 1)
		{
			AudioManager.PlayAudioClipAtPosition(WeaponAudioEvents[weaponType], from, 1000, false, WeaponAudioPriority[weaponType]);
			multiplayerShotAudioDelay = Time.time;
		}
		if (ProjectilesByWeapon.ContainsKey(weaponType))
		{
			// From here the pooling mirrors Shoot, without booster scaling.
			int maxForWeapon = MaximumAllowedProjectilesDefault;
			if (MaximumAllowedGameObjects.ContainsKey(weaponType))
			{
				maxForWeapon = MaximumAllowedGameObjects[weaponType];
			}
			List<ProjectileBase> pbs = ProjectilesByWeapon[weaponType];
			foreach (ProjectileBase pb in pbs)
			{
				if (!pb.IsActive)
				{
					pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
					return pb;
				}
			}
			if (pbs.Count < maxForWeapon)
			{
				ProjectileBase pb = ((GameObject)Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
				if (pb == null)
				{
					Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
					return null;
				}
				pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
				pbs.Add(pb);
				return pb;
			}
			else
			{
				pbs[0].CheckInfiniteHit();
				pbs.Add(pbs[0]);
				pbs[pbs.Count - 1].Init(weapon, from, direction, projectileSpeed, projectileDamage);
				pbs.RemoveAt(0);
				return pbs[pbs.Count - 1];
			}
		}
		else
		{
			ProjectilesByWeapon.Add(weaponType, new List<ProjectileBase>());
			ProjectileBase pb = ((GameObject)Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
			if (pb == null)
			{
				Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
				return null;
			}
			pb.Init(weapon, from, direction, projectileSpeed, projectileDamage);
			ProjectilesByWeapon[weaponType].Add(pb);
			return pb;
		}
	}

	/// <summary> Preload all weapons </summary>
	public static void PreLoadWeapons()
	{
		if (Instance != null)
		{
			// Fills the table only when it is empty, so repeated calls do not duplicate weapons.
			if (PreLoadedWeapons == null || PreLoadedWeapons.Count == 0)
			{
				PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();
				foreach (GameObject wPrefab in Instance.WeaponsPrefabs)
				{
					GameObject wo = (GameObject)Instantiate(wPrefab);
					// Each copy is parented to the manager and deactivated. Two prefabs with the
					// same WeaponType make Add throw.
					wo.transform.parent = Instance.Transform;
					Weapon w = wo.GetComponent<Weapon>();
					UnityBehaviour.Active(wo, false, true);
					PreLoadedWeapons.Add(w.WeaponType, w);
					// Outside the campaign each weapon is initialised here. In the campaign, Init
					// is left to InitAllWeapons or ReInitWeapon.
					if (!MissionManager.IsCampaign)
						w.Init();
				}
			}
		}
		else
		{
			Debug.LogError("Error: Weapon manager PreLoadWeapons() called without weapon manager initialization, maybe weaponmanagerobject doesn't exist in scene");
		}
	}
	
	public static void InitAllWeapons()
	{
		if (PreLoadedWeapons != null)
		{
			foreach (Weapon low_w in PreLoadedWeapons.Values)
			{
				low_w.Init();
			}
		}
	}
	
	public static void ReInitWeapon(PlayersWeapons weaponType)
	{
		// Does nothing when the manager is missing or the type was not preloaded.
		if (Instance != null && PreLoadedWeapons != null && PreLoadedWeapons.ContainsKey(weaponType))
		{
			PreLoadedWeapons[weaponType].Init();
		}
	}
	
	public static void ReInitWeapon()
	{
		if (TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null)
		{
			ReInitWeapon(TurretHelper.SelectedTurret.CurrentWeapon.GetPlayerWeaponType());
		}
	}
	
	public static void NextWeapon()
	{
		if (Profile.Current.Weapons.Count > 0)
		{
			WeaponsIndexer++;
			// Wraps forward: with three weapons the index goes 2, then 0.
			if (WeaponsIndexer >= Profile.Current.Weapons.Count)
			{
				WeaponsIndexer = 0;
			}
			SetWeapon(Profile.Current.Weapons[WeaponsIndexer]);
		}
	}
	
	public static void PreviousWeapon()
	{
		if (Profile.Current.Weapons.Count > 0)
		{
			WeaponsIndexer--;
			if (WeaponsIndexer < 0)
			{
				// Wraps backward from 0 to the last weapon.
				WeaponsIndexer = Profile.Current.Weapons.Count - 1;
			}
			SetWeapon(Profile.Current.Weapons[WeaponsIndexer]);
		}
	}
	
	public static void SetWeapon(PlayersWeapons weaponType)
	{
		// If the profile lacks the weapon, it falls back to the first profile weapon without the
		// achievement callback. This needs at least one weapon in the profile.
		if (Profile.Current.HasWeapon(weaponType, MissionManager.IsCampaign))
		{
			ShowWeapon(weaponType);
			AchievementHelper.OnChangeWeapon();
		}
		else
		{
			ShowWeapon(Profile.Current.Weapons[0]);
		}
	}
	
	#region Inits destroys cycle
	
	private void Init(bool force = false)
	{
		// A second manager destroys its own GameObject and keeps the existing Instance.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		if (Instance != null && force)
		{
			Destroy(Instance.gameObject);
		}
		
		// Static pools and tables are reset before Instance is set. PreLoadWeapons runs last
		// because it requires Instance.
		ProjectilesByWeapon = new Dictionary<PlayersWeapons, List<ProjectileBase>>();
		lastUniqueWeaponId = ProfileManager.GetLastWeaponUniqueId();
		PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();
		Instance = this;
		GameContent.RegisterManager(Instance);

		GroundUnitWeaponHelper.Init ();
		PreLoadWeapons();
	}
	
	private void Awake()
	{
		this.Init();
	}
	
	private void Update()
	{
		// The booster is ticked once per frame from here.
		KinematicBooster.Update();
	}
	#endregion Inits destroys cycle
	
	#region Private methods
	private static void ShowWeapon(PlayersWeapons weapon)
	{
		// Unknown types are logged and ignored. Otherwise TurretHelper.SelectedTurret must be set
		// to take the weapon transform.
		if (!PreLoadedWeapons.ContainsKey(weapon))
		{
			Debug.LogError(weapon);
			return;
		}
		TurretHelper.SelectedTurret.WeaponSwitch(PreLoadedWeapons[weapon].transform);
	}
	#endregion Private methods
}
