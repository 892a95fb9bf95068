/*
 * Static tables for ammo modifiers: how many uses one purchased pack gives for each effect, and
 * which effects each projectile type accepts. Lookups translate between effects, projectile types
 * and sprite names. BuyModifier uses them either to charge the player and add a pack to the
 * profile, or to send a player who is short of money to the shop. In both cases it then writes an
 * alert describing the pack.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ModifiersHelper {
	
	/// <summary>
	/// Uses granted by one pack, for example 500 for BulletPlusOne; an effect missing here gives 0
	/// in GetModifierNumInPack.
	/// </summary>
	private static readonly Dictionary<ModifierEffect, int> ModifiersPack;
	private static readonly Dictionary<ProjectileType, ModifierEffect[]> TypeModifiers;
	
	static ModifiersHelper()
	{
		ModifiersPack = new Dictionary<ModifierEffect, int>();
		ModifiersPack.Add(ModifierEffect.BulletPlusOne, 500);
		ModifiersPack.Add(ModifierEffect.BulletPlusTwo, 400);
		ModifiersPack.Add(ModifierEffect.BulletSlowing, 400);
		ModifiersPack.Add(ModifierEffect.ShellTenPercent, 300);
		ModifiersPack.Add(ModifierEffect.ShellUranimThirtyPercent, 200);
		ModifiersPack.Add(ModifierEffect.ShellEMP, 200);
		ModifiersPack.Add(ModifierEffect.FShellEmp, 150);
		ModifiersPack.Add(ModifierEffect.FShellFiftyPercent, 100);
		ModifiersPack.Add(ModifierEffect.RayExpandFiftyPercent, 400);
		ModifiersPack.Add(ModifierEffect.RayPlusOne, 500);
		ModifiersPack.Add(ModifierEffect.RocketEmp, 200);
		ModifiersPack.Add(ModifierEffect.RocketFurious, 300);
		
		TypeModifiers = new Dictionary<ProjectileType, ModifierEffect[]>();
		TypeModifiers.Add(ProjectileType.Bullet, new ModifierEffect[] { ModifierEffect.BulletPlusOne, ModifierEffect.BulletPlusTwo, ModifierEffect.BulletSlowing});
		TypeModifiers.Add(ProjectileType.FShells, new ModifierEffect[] { ModifierEffect.FShellEmp, ModifierEffect.FShellFiftyPercent});
		TypeModifiers.Add(ProjectileType.Rocket , new ModifierEffect[] { ModifierEffect.RocketEmp, ModifierEffect.RocketFurious});
		TypeModifiers.Add(ProjectileType.Ray, new ModifierEffect[] { ModifierEffect.RayPlusOne, ModifierEffect.RayExpandFiftyPercent});
		TypeModifiers.Add(ProjectileType.Shells, new ModifierEffect[] { ModifierEffect.ShellTenPercent, ModifierEffect.ShellEMP , ModifierEffect.ShellUranimThirtyPercent});
        // MortarShell and Plasma reuse the FShells and Ray effects;
        // GetInitialProjectileTypeForModifiers maps them back to those base types.
        TypeModifiers.Add(ProjectileType.MortarShell, new ModifierEffect[] { ModifierEffect.FShellEmp, ModifierEffect.FShellFiftyPercent});
        TypeModifiers.Add(ProjectileType.Plasma, new ModifierEffect[] { ModifierEffect.RayPlusOne, ModifierEffect.RayExpandFiftyPercent});
	}
	
	public static ProjectileType GetInitialProjectileTypeForModifiers(ProjectileType pt)
	{
		switch (pt)
		{
		case ProjectileType.MortarShell:
			return ProjectileType.FShells;
        case ProjectileType.Plasma:
			return ProjectileType.Ray;
		default:
			return pt;
		}
	}
	
	public static ProjectileType GetTypeOfModifierEffect(ModifierEffect effect)
	{
		// Returns the key of the first list found to contain the effect. An effect found in no
		// list logs an error and gives Bullet.
		foreach (KeyValuePair<ProjectileType, ModifierEffect[]> pair in TypeModifiers)
		{
			ProjectileType type = pair.Key;
			ModifierEffect[] effects = pair.Value;
			foreach (ModifierEffect currEffect in effects)
			{
				if (currEffect == effect)
				{
					return type;
				}
			}
		}
		
		Debug.LogError("Unsupported ModifierEffect (" + effect + "). Return Bullet.");
		return ProjectileType.Bullet;
	}
	
	public static HashSet<ModifierEffect> GetEffectsByProjectileType(ProjectileType projectileType)
	{
		if (TypeModifiers.ContainsKey(projectileType))
		{
			// Builds a new set on each call, so callers can change it without touching the table.
			// An unknown type logs an error and returns null.
			return new HashSet<ModifierEffect>(TypeModifiers[projectileType]);
		}
		
		Debug.LogError("Unsupported ProjectileType. Return null.");
		return null;
	}
	
	public static string GetModifierSpriteName(ModifierEffect effect)
	{
		// Only the five base types have sprites; any other type returned by
		// GetTypeOfModifierEffect gives null.
		ProjectileType type = GetTypeOfModifierEffect(effect);
		switch (type) {
		case ProjectileType.Bullet:
			return "bullets_modifier_small";
		case ProjectileType.Shells:
			return "shell_modifier_small";
		case ProjectileType.Rocket:
			return "rocket_modifier_small";
		case ProjectileType.FShells:
			return "buckshot_modifier_small";
		case ProjectileType.Ray:
				return "beam_modifier_small";
		default:
			return null;
		}
	}
	
	public static int GetModifierNumInPack(ModifierEffect effect)
	{
		if (ModifiersPack.ContainsKey(effect))
		{
			return ModifiersPack[effect];
		}
		
		Debug.LogError("No " + effect + " settings in packs");
		return 0;
	}

    /// <summary>
    /// The effect that BuyModifier acts on; it must be set before the call.
    /// </summary>
    static public ModifierEffect toBuy;
    static public void BuyModifier()
    {
        int cost = PriceManager.GetModifierCost(toBuy);
        Profile profile = Profile.Current;
        // Buys only when the money covers the full cost. It then records the purchase, adds one
        // pack's worth of uses and subtracts the cost.
        if (profile.Money - cost >= 0)
        {
            Analytics.LogEvent("SL Buying", "Buy modifier", toBuy.ToString(), 0L);
            profile.AddModifier(GetTypeOfModifierEffect(toBuy), toBuy, GetModifierNumInPack(toBuy), false);
            profile.SubMoney(cost);
        }
        else
        {
            // Without enough money, clears the navigation history, shows the main menu, and then
            // opens the shop with its money tab preselected.
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen);            
            TabContainerShop.ActiveTab = TabElementType.money;
            GuiManager.ShowGUIScreen(GUIScreen.ShopScreen);
        }

        // The alert is built in both branches: the modifier's name, the pack size and price, and
        // then the count now held for this effect.
        int count = GetModifierNumInPack(toBuy);
        string modifierName = Modifier.GetModifierName(toBuy);

        StringBuilder builder = new StringBuilder();

        builder.Append(Localization.Get(modifierName));
        builder.AppendLine().AppendLine();

        builder.AppendFormat(Localization.Get("By_modifier_count"), count, PriceManager.GetModifierCost(toBuy));
        builder.AppendLine();
        builder.AppendFormat(Localization.Get("Now_modifier_count"), Profile.Current.GetModifiersCount(GetTypeOfModifierEffect(toBuy), toBuy, false));

        GuiManager.UpdateAlertText(builder.ToString());
    }
}
