/*
 * Keeps static tables for projectile prefabs, speeds and hit effects, and pools hit-effect
 * instances per projectile type and hit layer. Projectile classes register their effect set once,
 * and ProjectileBase and its subclasses call ShowProjectileHitEffect on each hit. That method
 * reuses an inactive pooled effect, creates a new one up to the type's limit, or recycles the
 * oldest. Effects report their own destruction through HitEffectOnDestroy so the pool drops them.
 * Reset empties the pool but keeps the prefab and effect registrations.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;

public class ProjectileHelper
{
    /// <summary>
    /// Holds one projectile prefab per type and is filled once by the static constructor.
    /// </summary>
    static Dictionary<ProjectileType, GameObject> ProjectilesObjects = new Dictionary<ProjectileType, GameObject>();
    static Dictionary<ProjectileType, ProjectileHitEffects> ProjectileHitEffectsPrefabs = new Dictionary<ProjectileType, ProjectileHitEffects>();
    /// <summary>
    /// The pool is keyed first by projectile type, then by the hit-layer value passed as whatWeHit.
    /// Each list holds effect instances in reuse order.
    /// </summary>
    static Dictionary<ProjectileType, Dictionary<int, List<HitEffectBase>>> HitEffectsCache = new Dictionary<ProjectileType, Dictionary<int, List<HitEffectBase>>>();

    static ProjectileHelper()
    {
        // Resources.Load returns null for a missing path and the as-cast keeps it null, so a
        // missing asset appears later as a null prefab rather than an error here. P1 and FShells
        // both load the FShells prefab.
        ProjectilesObjects.Add(ProjectileType.Bullet, Resources.Load("Prefabs/WeaponsProjectiles/BulletPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.P1, Resources.Load("Prefabs/WeaponsProjectiles/FShellsPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.Rail, Resources.Load("Prefabs/WeaponsProjectiles/RailPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.Ray, Resources.Load("Prefabs/WeaponsProjectiles/RayPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.Rocket, Resources.Load("Prefabs/WeaponsProjectiles/RocketPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.FShells, Resources.Load("Prefabs/WeaponsProjectiles/FShellsPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.Shells, Resources.Load("Prefabs/WeaponsProjectiles/ShellPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.MortarShell, Resources.Load("Prefabs/WeaponsProjectiles/MortarShellPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.Plasma, Resources.Load("Prefabs/WeaponsProjectiles/PlasmaPrefab") as GameObject);
        ProjectilesObjects.Add(ProjectileType.VortexRay, Resources.Load("Prefabs/WeaponsProjectiles/VortexRayPrefab") as GameObject);
    }

    public static GameObject GetProjectilePrefab(ProjectileType type)
    {
        // An unknown type logs an error and returns null, so callers must handle a null prefab.
        if (ProjectilesObjects.ContainsKey(type))
        {
            return ProjectilesObjects[type];
        }
        else
        {
            Debug.LogError("Error: Doesn't have prefab for projectile: \"" + type + "\"");
            return null;
        }
    }

    public static float GetProjectileSpeed(ProjectileType type)
    {
        // Types listed on consecutive cases share a speed, and any type not listed falls back to
        // 700.
        switch (type)
        {
            case ProjectileType.Bullet:
            case ProjectileType.Ray:
            case ProjectileType.VortexRay: return 700;
            case ProjectileType.Shells:
            case ProjectileType.FShells: return 500;
            case ProjectileType.Plasma: return 300;
            case ProjectileType.Rail: return 1000;
            case ProjectileType.Rocket: return 100;
            case ProjectileType.MortarShell: return 110;
            default: return 700;
        }
    }

    public static bool RegisterHitEffetcs(ProjectileType type, ProjectileHitEffects phe)
    {
        // The first set registered for a type is kept, and later ones are ignored with a warning.
        // The result is true either way; the projectile classes store it in their static flags, so
        // each class stops calling after its first registration.
        if (!ProjectileHitEffectsPrefabs.ContainsKey(type))
        {
            ProjectileHitEffectsPrefabs.Add(type, phe);
        }
        else
        {
            Debug.LogWarning("Warning: effects already registered");
        }
        return true;
    }

    public static void ShowProjectileHitEffect(ProjectileBase projectile, Vector3 point, int whatWeHit, Vector3 normal)
    {
        var type = projectile.ProjectileType;

        // Hits farther than 600 units from the game camera (600 squared is 360000) show no effect.
        if (GameViewCamera.SqrDistanceToMe(point) > 360000)
        {
            return;
        }

        // Nothing is shown for a type whose effects were never registered.
        if (!ProjectileHitEffectsPrefabs.ContainsKey(type))
        {
            Debug.LogError("Error: projectile: \"" + type + "\" doesn't register its hit effects!");
            return;
        }

        ProjectileHitEffects phe = ProjectileHitEffectsPrefabs[type];

        HitEffectBase hitEffect = null;

        //if hit effects represented in cache

        if (!HitEffectsCache.ContainsKey(type))
        {
            // The per-type table is added to the cache only after an effect instance was obtained.
            // A failed instantiation therefore leaves the type uncached, and the next hit tries
            // again.
            Dictionary<int, List<HitEffectBase>> newHitEffectCacheForType = new Dictionary<int, List<HitEffectBase>>();

            GameObject go = InstantiateHitEffect(phe, whatWeHit);
         
            if (go == null)
            {
                Debug.LogError("Error: effect for projectile: \"" + projectile.ProjectileType + "\" which hit layer: \"" + (Layer)whatWeHit + "\" doesn't exist!");
                return;

            }

            hitEffect = go.GetComponent<HitEffectBase>();

            if (hitEffect == null)
            {
                Debug.LogError("Error: effect object: \"" + go.name + "\" doesn't have \"HitEffectBase\" script attached");
                return;
            }

            // The list is pre-sized to the type's effect limit.
            newHitEffectCacheForType.Add(whatWeHit, new List<HitEffectBase>(phe.MaxAllowedEffects) { hitEffect });

            HitEffectsCache.Add(projectile.ProjectileType, newHitEffectCacheForType);
        }
        else
        {
            var cachedHitEffectsForType = HitEffectsCache[type];

            // A known layer goes through the pool, while an unseen layer gets a new list with one
            // fresh instance.
            if (cachedHitEffectsForType.ContainsKey(whatWeHit))
            {
                var hitEffects = cachedHitEffectsForType[whatWeHit];

                hitEffect = FindFirstInactiveOrInstantiateNew(hitEffects, phe, whatWeHit, type);

                if (hitEffect == null)
                {
                    return;
                }
            }
            else
            {
                GameObject go = InstantiateHitEffect(phe, whatWeHit);

                if (go == null)
                {
                    Debug.LogError("Error: effect for projectile: \"" + projectile.ProjectileType + "\" which hit layer: \"" + (Layer)whatWeHit + "\" doesn't exist!");
                    return;

                }

                hitEffect = go.GetComponent<HitEffectBase>();

                if (hitEffect == null)
                {
                    Debug.LogError("Error: effect object: \"" + go.name + "\" doesn't have \"HitEffectBase\" script attached");
                    return;
                }

                cachedHitEffectsForType.Add(whatWeHit, new List<HitEffectBase>() { hitEffect });
            }

        }

        if (hitEffect == null)
        {
            Debug.LogError("Косяки в кеше. Срочно сука правь!");
            return;
        }
        // Init receives the projectile, layer, point and normal, so a reused instance is set up
        // again for this hit.
        hitEffect.Init(projectile, whatWeHit, point, normal);

    }

    public static void HitEffectOnDestroy(ProjectileType type, int effectLayer, HitEffectBase effect)
    {
        // Removes a destroyed effect from its layer list and drops the list once it is empty, so
        // the next hit on that layer takes the new-layer path. The type entry stays in the cache.
        if (HitEffectsCache.ContainsKey(type))
        {
            var effects = HitEffectsCache[type];

            if (effects.ContainsKey(effectLayer))
            {
                if (effects[effectLayer].Contains(effect))
                    effects[effectLayer].Remove(effect);

                if (effects[effectLayer].Count == 0)
                    effects.Remove(effectLayer);
            }
        }
    }

    public static void Reset()
    {
        // Only the pool is cleared. Registered effect prefabs remain, and effect objects still in
        // the scene are no longer tracked.
        HitEffectsCache.Clear();
    }

    private static GameObject InstantiateHitEffect(ProjectileHitEffects phe, int whatWeHit)
    {
        // Maps the hit layer to a prefab. The three unit layers use the unit effect, plain water
        // uses the ground effect, the swamp value uses the water effect and Default uses the
        // shield effect. Any other layer, or a missing prefab, returns null and the caller logs an
        // error.
        switch (whatWeHit)
        {
            case (int)Layer.EnemyHunters:
            case (int)Layer.Ground:
            case (int)Layer.Buildings:
                if (phe.ProjectileHitUnit != null)
                {
                    return Object.Instantiate(phe.ProjectileHitUnit) as GameObject;
                }
                break;
            case (int)Layer.WaterSurface:
                if (phe.ProjectileHitGround != null)
                {
                    return Object.Instantiate(phe.ProjectileHitGround) as GameObject;
                }
                break;
            case (int)Layer.WaterSurfaceSwamp:
                if (phe.ProjectileHitWater != null)
                {
                    return Object.Instantiate(phe.ProjectileHitWater) as GameObject;
                }
                break;
            case (int)Layer.Default:
                if (phe.ProjectileHitShield != null)
                {
                    return Object.Instantiate(phe.ProjectileHitShield) as GameObject;
                }
                break;
        }
        return null;
    }

    private static HitEffectBase FindFirstInactiveOrInstantiateNew(List<HitEffectBase> InstantiatedEffects, ProjectileHitEffects phe, int whatWeHit, ProjectileType type)
    {
        HitEffectBase he = null;

        // The loop does not stop early, so the last inactive effect in list order is the one
        // chosen.
        foreach (var eff in InstantiatedEffects)
        {
            if (!eff.IsActive)
            {
                he = eff;
            }
        }

        // With no inactive effect, a new one is made while the list is under the limit. At the
        // limit, the front entry is taken even though it is still active and moved to the back.
        // Example: with limit 3 and [A, B, C] all active, A is reused and the list becomes [B, C,
        // A].
        if (he == null)
        {
            if (InstantiatedEffects.Count < phe.MaxAllowedEffects)
            {
                var go = InstantiateHitEffect(phe, whatWeHit);

                if (go == null)
                {
                    Debug.LogError("Error: effect for projectile: \"" + type + "\" which hit layer: \"" + (Layer)whatWeHit + "\" doesn't exist!");
                    return null;

                }

                he = go.GetComponent<HitEffectBase>();

                if (he == null)
                {
                    Debug.LogError("Error: effect object: \"" + go.name + "\" doesn't have \"HitEffectBase\" script attached");
                    return null;
                }

                InstantiatedEffects.Add(he);
            }
            else
            {
                he = InstantiatedEffects[0];
                InstantiatedEffects.RemoveAt(0);
                InstantiatedEffects.Add(he);
            }
        }
        return he;
    }
}
