/*
 * Holds static per-weapon tables for ground-unit weapons: stat records built once per weapon type,
 * loaded projectile prefabs, and pools of projectile objects. InitWeaponInfo must run for a type
 * before GetAccuracyBySqrDistance can answer for it, because the accuracy lookup reads only the
 * cached record. Each shoot method resolves a WeaponBase and takes a speed from
 * GetProjectileSpeed. It then reuses an inactive pooled projectile, grows the pool through
 * GetProjectilePrefab, or recycles the oldest entry once the pool is full. Init clears the prefab
 * and pool tables but leaves the stat records in place.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GroundUnitWeaponHelper {
    /// <summary>
    /// Stat records keyed by weapon type; only InitWeaponInfo fills this table, and nothing shown
    /// clears it, not even Init.
    /// </summary>
    static Dictionary<GroundUnitsWeapons, GroundunitWeaponInfo> Infos = new Dictionary<GroundUnitsWeapons, GroundunitWeaponInfo>();
    static Dictionary<GroundUnitsWeapons, GameObject> ProjectilePrefabs = new Dictionary<GroundUnitsWeapons, GameObject>();
    /// <summary>
    /// Projectile pools per weapon type. Each list is kept in rough age order: new objects go on
    /// the end and a recycled one is moved from the front to the back.
    /// </summary>
    static Dictionary<GroundUnitsWeapons, List<ProjectileBase>> GroundUnitsProjectilesByWeapon = new Dictionary<GroundUnitsWeapons, List<ProjectileBase>>();
    /// <summary>
    /// Optional pool caps per weapon type; when a type has no entry the shoot methods fall back to
    /// a cap of 20.
    /// </summary>
    static Dictionary<GroundUnitsWeapons, int> MaximumAllowedGroundUnitsGameObjects = new Dictionary<GroundUnitsWeapons, int>();
    
    /// <summary>
    /// Resources paths used by GetProjectilePrefab; artillery, rocket and tank guns have their own
    /// prefab, and all other weapons share this default.
    /// </summary>
    private static string DefaultProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitProjectile";
    private static string ArtilleryProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitArtilleryProjectile";
    private static string RocketProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitRocket";
    private static string TankProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitTankProjectile";
    
    /// <summary>
    /// Replaces the prefab cache and the pools with empty dictionaries; projectile objects spawned
    /// earlier are only dropped from the tables, not destroyed here.
    /// </summary>
    public static void Init() {
        ProjectilePrefabs = new Dictionary<GroundUnitsWeapons, GameObject>();
        GroundUnitsProjectilesByWeapon = new Dictionary<GroundUnitsWeapons, List<ProjectileBase>>();
    }

    /// <summary>
    /// Works on squared distances to avoid a square root. The ratio is taken against the squared
    /// maximum range, so the 0.2 and 0.5 bands equal about 45% and 71% of the real range. Example
    /// for m16 (max 300, squared 90000): at 100 units, 10000 / 90000 is about 0.11, giving
    /// AccuracyNear 0.8; at 250 units, 62500 / 90000 is about 0.69, giving AccuracyFar 0.2.
    /// </summary>
    public static float GetAccuracyBySqrDistance(GroundUnitsWeapons InstalledWeapon, float sqrDistance) {
        if (!Infos.ContainsKey(InstalledWeapon)) {
            Debug.LogError("Error: can't get accuracy:\"" + InstalledWeapon + "\" hasn't been initialized");
            return 0;
        }
        // MinShootingDistance is not checked here; a target inside it still gets AccuracyNear.
        float normalizedDistance = sqrDistance / Infos[InstalledWeapon].SqrMaxShootingDistance;
        // Beyond the maximum range the result is zero accuracy rather than AccuracyFar.
        if (normalizedDistance > 1) {
            Debug.LogWarning("Warning: weapon shoot out of it's max distance");
            return 0;
        }
        if (normalizedDistance <= 0.2f) {
            return Infos[InstalledWeapon].AccuracyNear;
        } else if (normalizedDistance <= 0.5f) {
            return Infos[InstalledWeapon].AccuracyMiddle;
        } else {
            return Infos[InstalledWeapon].AccuracyFar;
        }
    }

    /// <summary>
    /// Returns the cached record if the type was already built, so deltaDamage only counts on the
    /// first call for each type; later calls with another bonus get the first result. The bonus is
    /// added to the base damage of every known type. Unknown types log an error, return null and
    /// are not cached, so each later call logs again.
    /// </summary>
    public static GroundunitWeaponInfo InitWeaponInfo(GroundUnitsWeapons type, float deltaDamage) {
        if (Infos.ContainsKey(type))
        {
            return Infos[type];
        }
        // MinShootingDistance keeps the record default of 3 in every case except UUR, which sets
        // 100.
        GroundunitWeaponInfo info = new GroundunitWeaponInfo();
        switch (type) {
            case GroundUnitsWeapons.m16:
                info.AccuracyFar = 0.2f;
                info.AccuracyMiddle = 0.5f;
                info.AccuracyNear = 0.8f;
                info.MaxShootingDistance = 300;
                info.NeedCheckLineOfSight = true;
                info.ShootingRate = 0.5f;
                info.WeaponDamage = 2 + deltaDamage;
                break;
            case GroundUnitsWeapons.ak74:
                info.AccuracyFar = 0.2f;
                info.AccuracyMiddle = 0.5f;
                info.AccuracyNear = 0.8f;
                info.MaxShootingDistance = 400;
                info.NeedCheckLineOfSight = true;
                info.ShootingRate = 0.5f;
                info.WeaponDamage = 2 + deltaDamage;
                break;
            case GroundUnitsWeapons.m134Minigun:
                info.AccuracyFar = 0.1f;
                info.AccuracyMiddle = 0.2f;
                info.AccuracyNear = 0.5f;
                info.WeaponDamage = 3 + deltaDamage;
                info.ShootingRate = 0.2f;
                info.MaxShootingDistance = 300;
                info.NeedCheckLineOfSight = true;
                break;
            case GroundUnitsWeapons.BrauningM2:
                info.AccuracyFar = 0.2f;
                info.AccuracyMiddle = 0.5f;
                info.AccuracyNear = 0.7f;
                info.WeaponDamage = 5 + deltaDamage;
                info.ShootingRate = 0.3f;
                info.MaxShootingDistance = 400;
                info.NeedCheckLineOfSight = true;
                break;
            case GroundUnitsWeapons.kpvt:
                info.AccuracyFar = 0.3f;
                info.AccuracyMiddle = 0.6f;
                info.AccuracyNear = 0.8f;
                info.WeaponDamage = 5 + deltaDamage;
                info.ShootingRate = 0.5f;
                info.MaxShootingDistance = 500;
                info.NeedCheckLineOfSight = true;
                break;
            case GroundUnitsWeapons.m256:
                info.AccuracyFar = 0.5f;
                info.AccuracyMiddle = 0.7f;
                info.AccuracyNear = 0.95f;
                info.WeaponDamage = 60 + deltaDamage;
                info.ShootingRate = 10;
                info.MaxShootingDistance = 1000;
                info.NeedCheckLineOfSight = true;
                break;
            case GroundUnitsWeapons.a46:
                info.AccuracyFar = 0.5f;
                info.AccuracyMiddle = 0.7f;
                info.AccuracyNear = 0.95f;
                info.WeaponDamage = 70 + deltaDamage;
                info.ShootingRate = 9;
                info.MaxShootingDistance = 1000;
                info.NeedCheckLineOfSight = true;
                break;
            // The m126 and a64 cases skip the line-of-sight check and reach 2000 units, double the
            // range of m256 and a46.
            case GroundUnitsWeapons.m126:
                info.AccuracyFar = 0.85f;
                info.AccuracyMiddle = 0.9f;
                info.AccuracyNear = 0.95f;
                info.WeaponDamage = 80 + deltaDamage;
                info.ShootingRate = 12;
                info.MaxShootingDistance = 2000;
                info.NeedCheckLineOfSight = false;
                break;
            case GroundUnitsWeapons.a64:
                info.AccuracyFar = 0.85f;
                info.AccuracyMiddle = 0.9f;
                info.AccuracyNear = 0.95f;
                info.WeaponDamage = 90 + deltaDamage;
                info.ShootingRate = 12;
                info.MaxShootingDistance = 2000;
                info.NeedCheckLineOfSight = false;
                break;
            // UUR is the only type with a raised minimum range and with full accuracy at near and
            // middle distance.
            case GroundUnitsWeapons.UUR:
                info.AccuracyFar = 0.8f;
                info.AccuracyMiddle = 1;
                info.AccuracyNear = 1;
                info.WeaponDamage = 30+deltaDamage;
                info.ShootingRate = 30;
                info.MaxShootingDistance = 400;
                info.MinShootingDistance = 100;
                info.NeedCheckLineOfSight = false;
                break;
            default:
                Debug.LogError("Error: no info for type: \"" + type + "\"");
                return null;
        }
        // Only known types reach this point, so null results never enter the table.
        Infos.Add(type, info);
        return info;
    }


    /// <summary>
    /// Loads each weapon's prefab from Resources on first request and serves it from the cache
    /// afterwards. The branches map m126 and a64 to the artillery prefab, UUR to the rocket, m256
    /// and a46 to the tank shell, and everything else to the default prefab.
    /// </summary>
    public static GameObject GetProjectilePrefab(GroundUnitsWeapons weapon) {
        if (!ProjectilePrefabs.ContainsKey(weapon)) {
            if (weapon == GroundUnitsWeapons.m126 || weapon == GroundUnitsWeapons.a64) {
                ProjectilePrefabs.Add(weapon, Resources.Load(ArtilleryProjectilePrefabPath) as GameObject);
            } else if(weapon == GroundUnitsWeapons.UUR) {
                ProjectilePrefabs.Add(weapon, Resources.Load(RocketProjectilePrefabPath) as GameObject);
            } else if(weapon == GroundUnitsWeapons.m256 || weapon == GroundUnitsWeapons.a46) {
                ProjectilePrefabs.Add(weapon, Resources.Load(TankProjectilePrefabPath) as GameObject);
            } else {
                ProjectilePrefabs.Add(weapon, Resources.Load(DefaultProjectilePrefabPath) as GameObject);
            }
        }
        return ProjectilePrefabs[weapon];
    }
    
    /// <summary>
    /// Fires one projectile for a weapon instance. The type's pool is scanned for an inactive
    /// object first; if none is free and the pool is under its cap, a new one is instantiated;
    /// otherwise the oldest entry is reinitialised even if it is still active. Example with the
    /// default cap of 20: the 21st simultaneous shot takes list[0], appends it, reinitialises it
    /// and removes index 0, so it becomes the newest entry. The damage passed to Init is always
    /// zero.
    /// </summary>
    public static void GroundUnitShoot(WeaponBase groundUnitWeaponBase, Vector3 from, Vector3 direction)
    {
		float speed = GetProjectileSpeed(groundUnitWeaponBase);
        GroundUnitsWeapons unitWeaponType = groundUnitWeaponBase.GetUnitWeaponType();
        if (GroundUnitsProjectilesByWeapon.ContainsKey(unitWeaponType)) {
            //get all effects for this type
			int maxCountOfGameObjects = 20;
            if (MaximumAllowedGroundUnitsGameObjects.ContainsKey(unitWeaponType)) {
                maxCountOfGameObjects = MaximumAllowedGroundUnitsGameObjects[unitWeaponType];
			}
            List<ProjectileBase> sameEffectsGameObjects = GroundUnitsProjectilesByWeapon[unitWeaponType];
            //try find unactived effect
            foreach (ProjectileBase groundUnitProjectile in sameEffectsGameObjects) {
                if (!groundUnitProjectile.IsActive) {
                        groundUnitProjectile.Init(groundUnitWeaponBase, from, direction, speed, 0);
                    return;
                }
			}
			//if can't find
            if (sameEffectsGameObjects.Count < maxCountOfGameObjects) {
                GameObject prefab = GetProjectilePrefab(unitWeaponType);
                // An instance without a ProjectileBase is not added to the pool, so the pool size
                // stays the same and the next shot instantiates again.
                ProjectileBase spawnGunEffect = (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<ProjectileBase>();
                if (spawnGunEffect == null) {
                    Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                    return;
                }
                    spawnGunEffect.Init(groundUnitWeaponBase, from, direction, speed, 0);
                sameEffectsGameObjects.Add(spawnGunEffect);
			} else {
                //if can't create new projectile - reuse the oldest one
                sameEffectsGameObjects.Add(sameEffectsGameObjects[0]);
                sameEffectsGameObjects[sameEffectsGameObjects.Count - 1].Init(groundUnitWeaponBase, from, direction, speed, 0);
                // Removing index 0 after the append leaves one reference to the recycled object,
                // now at the end of the list.
                sameEffectsGameObjects.RemoveAt(0);
            }
        } else {
            // First shot for this type: the empty list is registered before instantiating, so if
            // the component check below fails, the next call takes the branch above and finds an
            // empty pool under its cap.
            GroundUnitsProjectilesByWeapon.Add(unitWeaponType, new List<ProjectileBase>());
            GameObject spawnPrefab = GetProjectilePrefab(unitWeaponType);
            ProjectileBase explosioEffect = (UnityEngine.Object.Instantiate(spawnPrefab) as GameObject).GetComponent<ProjectileBase>();
            if (explosioEffect == null) {
                Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                return;
            }
                explosioEffect.Init(groundUnitWeaponBase, from, direction, speed, 0);
            GroundUnitsProjectilesByWeapon[unitWeaponType].Add(explosioEffect);
        }
    }

    /// <summary>
    /// Same pooling as GroundUnitShoot, but the weapon is taken from WeaponManager.PreLoadedWeapons
    /// by the player weapon id instead of being passed in. Both methods share the pool of a weapon
    /// type, so their shots of one type count against the same cap.
    /// </summary>
    public static void GroundUnitMultiplayerShoot(PlayersWeapons groundUnitWeaponType, Vector3 from, Vector3 direction) {
        WeaponBase weaponBase = WeaponManager.PreLoadedWeapons[groundUnitWeaponType];
        float speed = GetProjectileSpeed(weaponBase);
        GroundUnitsWeapons unitWeaponType = weaponBase.GetUnitWeaponType();
        if (GroundUnitsProjectilesByWeapon.ContainsKey(unitWeaponType)) {
            //get all effects for this type
            int maxCountOfGameObjects = 20;
            if (MaximumAllowedGroundUnitsGameObjects.ContainsKey(unitWeaponType)) {
                maxCountOfGameObjects = MaximumAllowedGroundUnitsGameObjects[unitWeaponType];
            }
            List<ProjectileBase> sameEffectsGameObjects = GroundUnitsProjectilesByWeapon[unitWeaponType];
            //try find unactived effect
            foreach (ProjectileBase groundUnitProjectile in sameEffectsGameObjects) {
                if (!groundUnitProjectile.IsActive) {
                    groundUnitProjectile.Init(weaponBase, from, direction, speed, 0);
                    return;
                }
            }
            //if can't find
            if (sameEffectsGameObjects.Count < maxCountOfGameObjects) {
                GameObject prefab = GetProjectilePrefab(unitWeaponType);
                ProjectileBase spawnGunEffect = (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<ProjectileBase>();
                if (spawnGunEffect == null) {
                    Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                    return;
                }
                spawnGunEffect.Init(weaponBase, from, direction, speed, 0);
                sameEffectsGameObjects.Add(spawnGunEffect);
            } else {
                //if can't create new projectile - reuse the oldest one
                sameEffectsGameObjects.Add(sameEffectsGameObjects[0]);
                sameEffectsGameObjects[sameEffectsGameObjects.Count - 1].Init(weaponBase, from, direction, speed, 0);
                sameEffectsGameObjects.RemoveAt(0);
            }
        } else {
            GroundUnitsProjectilesByWeapon.Add(unitWeaponType, new List<ProjectileBase>());
            GameObject spawnPrefab = GetProjectilePrefab(unitWeaponType);
            ProjectileBase explosioEffect = (UnityEngine.Object.Instantiate(spawnPrefab) as GameObject).GetComponent<ProjectileBase>();
            if (explosioEffect == null) {
                Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                return;
            }
            explosioEffect.Init(weaponBase, from, direction, speed, 0);
            GroundUnitsProjectilesByWeapon[unitWeaponType].Add(explosioEffect);
        }
    }

    /// <summary>
    /// Speeds per weapon group: 700 for the small arms and machine guns, 200 for m126 and a64, 100
    /// for UUR and for any unlisted type, and 0 for m256 and a46.
    /// </summary>
    private static float GetProjectileSpeed(WeaponBase weapon) {
        GroundUnitsWeapons unitType = weapon.GetUnitWeaponType();
        switch (unitType) {
            case GroundUnitsWeapons.m16:
            case GroundUnitsWeapons.m134Minigun:
            case GroundUnitsWeapons.BrauningM2:
            case GroundUnitsWeapons.ak74:
            case GroundUnitsWeapons.kpvt:
                return 700;
            case GroundUnitsWeapons.m126:
            case GroundUnitsWeapons.a64:
                return  200;
            case GroundUnitsWeapons.UUR:
                return 100;
            case GroundUnitsWeapons.m256:
            case GroundUnitsWeapons.a46:
                return 0;
            default:
                return 100;
        }
    }
    

}
