/*
 * Tracks a stock of one ammo modifier effect for one projectile type and spends one use per shot.
 * Static lookups map modifier effects to icon sprite names, localization keys and their default
 * projectile types.
 */
using Secure;
using UnityEngine;

public class Modifier
{
    public Modifier(int count, ModifierEffect effect, ProjectileType typeProj)
    {
        this.Effect = effect;
        ModifiersCount = count;
        AffectProjectiles = typeProj;
    }

    /// <summary>
    /// The number of uses left, stored as a SecureInt32.
    /// </summary>
    public SecureInt32 ModifiersCount{get; protected set;}

    public ProjectileType AffectProjectiles{get; protected set;}

    public ModifierEffect Effect{get; protected set;}

    public void AddCount(int count)
    {
        ModifiersCount += count;
    }

    /// <summary>
    /// Spends one use if any remain and reports whether any are left afterward. From 2 it returns
    /// true with 1 left; from 1 it returns false with 0 left; at 0 it stays at 0 and returns false.
    /// </summary>
    public bool Shoot()
    {
        if (ModifiersCount > 0)
        {
            ModifiersCount--;
        }

        return ModifiersCount > 0;
    }

    /// <summary>
    /// Looks up the effect currently chosen in the profile. Several effects share an icon,
    /// ModifierEffect.none maps to the plain ammo icon, and any unlisted effect gives an empty
    /// string.
    /// </summary>
    public static string GetCurrentModifierSpriteName()
    {
        switch (Profile.Current.GetCurrentModifierEffect())
        {
            case ModifierEffect.BulletPlusOne:
                return "icon_ammo_bulletmod_1";
            case ModifierEffect.BulletPlusTwo:
                return "icon_ammo_bulletmod_2";
            case ModifierEffect.BulletSlowing:
                return "icon_ammo_rocketmod_2";
            case ModifierEffect.FShellEmp:
                return "icon_ammo_rocketmod_2";
            case ModifierEffect.FShellFiftyPercent:
                return "icon_ammo_buckshotmod_1";
            case ModifierEffect.RayExpandFiftyPercent:
                return "icon_ammo_beammod_2";
            case ModifierEffect.RayPlusOne:
                return "icon_ammo_beammod_1";
            case ModifierEffect.RocketEmp:
                return "icon_ammo_rocketmod_2";
            case ModifierEffect.RocketFurious:
                return "icon_ammo_rocketmod_1";
            case ModifierEffect.ShellEMP:
                return "icon_ammo_rocketmod_2";
            case ModifierEffect.ShellTenPercent:
                return "icon_ammo_shellmod_1";
            case ModifierEffect.ShellUranimThirtyPercent:
                return "icon_ammo_shellmod_2";
            case ModifierEffect.none:
                return "icon_ammo";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the localization key for the effect's display name; none and any unlisted effect
    /// give an empty string.
    /// </summary>
    public static string GetModifierName(ModifierEffect effect)
    {
        switch (effect)
        {
            case ModifierEffect.BulletPlusOne:
                return "modifier_armored_bullets";
            case ModifierEffect.BulletPlusTwo:
                return "modifier_uranium_bullets";
            case ModifierEffect.BulletSlowing:
                return "modifier_EMP_bullets";
            case ModifierEffect.FShellEmp:
                return "modifier_EMP_shell";
            case ModifierEffect.FShellFiftyPercent:
                return "modifier_additional_buckshot";
            case ModifierEffect.RayExpandFiftyPercent:
                return "modifier_expansion_ray";
            case ModifierEffect.RayPlusOne:
                return "modifier_strengthening_ray";
            case ModifierEffect.RocketEmp:
                return "modifier_electromagnetic_missile";
            case ModifierEffect.RocketFurious:
                return "modifier_furious_missile";
            case ModifierEffect.ShellEMP:
                return "modifier_EMP_projectile";
            case ModifierEffect.ShellTenPercent:
                return "modifier_armor_piercer";
            case ModifierEffect.ShellUranimThirtyPercent:
                return "modifier_uranium_projectile";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Groups effects by the projectile family they modify. Unlisted effects log a warning and fall
    /// back to ProjectileType.P1.
    /// </summary>
    public static ProjectileType GetDefaultProjectileType(ModifierEffect effect)
    {
        switch (effect)
        {
            case ModifierEffect.BulletPlusOne:
            case ModifierEffect.BulletPlusTwo:
            case ModifierEffect.BulletSlowing:
                return ProjectileType.Bullet;
            case ModifierEffect.FShellFiftyPercent:
            case ModifierEffect.FShellEmp:
                return ProjectileType.FShells;
            case ModifierEffect.RayPlusOne:
            case ModifierEffect.RayExpandFiftyPercent:
                return ProjectileType.Ray;
            case ModifierEffect.RocketFurious:
            case ModifierEffect.RocketEmp:
                return ProjectileType.Rocket;
            case ModifierEffect.ShellTenPercent:
            case ModifierEffect.ShellUranimThirtyPercent:
            case ModifierEffect.ShellEMP:
                return ProjectileType.Shells;
            default:
                Debug.LogWarning("Warning: cannot find default Projectile for modifier \"" + effect + "\"");
                return ProjectileType.P1;
        }
    }
}
