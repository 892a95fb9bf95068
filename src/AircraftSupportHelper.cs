/*
 * Maps each support weapon type to a display name and a sprite name, and buys whichever support is
 * stored in the static supporToBy field. Both getters log an error and return an empty string for
 * a type that has no entry. BuySupport reads supporToBy, which callers set beforehand, and prices
 * it through PriceManager. It then either charges the current profile or, when money falls short,
 * clears navigation and opens the shop on its money tab.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

public class AircraftSupportHelper
{
    /// <summary>
    /// Shared selection read by BuySupport; it stays Artillery until something assigns it.
    /// </summary>
    public static AircraftSupportWeaponType supporToBy = AircraftSupportWeaponType.Artillery;

    private static readonly Dictionary<AircraftSupportWeaponType, string> SupportNames =
        new Dictionary<AircraftSupportWeaponType, string>
        {
            {AircraftSupportWeaponType.Artillery, "Shelling"},
            {AircraftSupportWeaponType.Rockets, "Rocketing"},
            {AircraftSupportWeaponType.LaserBeam , "Laser"},
            {AircraftSupportWeaponType.EMP , "EMP"},
            {AircraftSupportWeaponType.Mine , "Mine"},
            {AircraftSupportWeaponType.TurretSupport , "TurretSupport"},
            {AircraftSupportWeaponType.MindControl , "MindControlSupport"},
        };

    /// <summary>
    /// Sprite names used in game, read only through GetIngameSupportSpriteName.
    /// </summary>
    private static readonly Dictionary<AircraftSupportWeaponType, string> SupportNamesIngame =
    new Dictionary<AircraftSupportWeaponType, string>
        {
            {AircraftSupportWeaponType.Artillery, "supportShelling"},
            {AircraftSupportWeaponType.Rockets, "supportRocket"},
            {AircraftSupportWeaponType.LaserBeam , "supportLaser"},
            {AircraftSupportWeaponType.EMP , "supportEmp"},
            {AircraftSupportWeaponType.Mine , "supportMines"},
            {AircraftSupportWeaponType.TurretSupport , "supportTurret"},
            {AircraftSupportWeaponType.MindControl , "supportMindControl"},
        };


    public static string GetSupportName(AircraftSupportWeaponType type)
    {
        if (SupportNames.ContainsKey(type))
        {
            return SupportNames[type];
        }
        Debug.LogError("No support " + type + " name set in AircraftSupportHelper");
        return string.Empty;
    }

    public static string GetIngameSupportSpriteName(AircraftSupportWeaponType type)
    {
        if (SupportNamesIngame.ContainsKey(type))
        {
            return SupportNamesIngame[type];
        }
        Debug.LogError("No spritename for support " + type + " name set in AircraftSupportHelper");
        return string.Empty;
    }

    /// <summary>
    /// Consumable supports are added in a batch of five per purchase. Other supports are added
    /// once, and the clicked grid element, if any, is marked bought. The money check lets a
    /// purchase spend down to exactly zero: with 100 money and a cost of 100, 100 - 100 = 0 passes.
    /// </summary>
    public static void BuySupport()
    {
        if (AircraftSupportManager.IsConsumableSupport(supporToBy))
        {

            int cost = PriceManager.GetSupportCost(supporToBy);
            Profile profile = Profile.Current;
            if (profile.Money - cost >= 0)
            {
                profile.AddSupport(supporToBy, 5, false);
                profile.SubMoney(cost);
            }
            else
            {

                // The money tab is assigned after the main menu is shown and before the shop
                // screen is shown.
                GuiManager.ClearNavigationHistory();
                GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
                TabContainerShop.ActiveTab = TabElementType.money;
                GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
            }
        }
        else
        {
            int cost = PriceManager.GetSupportCost(supporToBy);
            Profile profile = Profile.Current;
            if (profile.Money - cost >= 0)
            {
                profile.AddSupport(supporToBy, false);
                profile.SubMoney(cost);
                if (TabGridContainer.clickedTabGridElement != null)
                {
                    TabGridContainer.clickedTabGridElement.SetAsBought();
                }
            }
            else
            {
                GuiManager.ClearNavigationHistory();
                GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
                TabContainerShop.ActiveTab = TabElementType.money;
                GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
            }
        }
    }
}
