/*
 * Fills a scrollable grid with shop items or a settings panel for the selected tab type, and
 * reacts to clicks on its children. SetElements records the current tab, and ChildClicked uses
 * that value to decode each clicked element's integer id into the matching enum. The click then
 * shows details, opens a buy alert, or starts an in-app purchase. Each fill clears the grid first.
 * It measures one element's bounds to size the grid cells, then asks the grid to reposition.
 * Static fields expose the last clicked element and the item shown in detail to other code.
 */
using System;
using System.Text;

using UnityEngine;
using Assets.Scripts.Utils;

/// <summary>
/// Shop grid for the news screen, where a click buys the pack right away with no confirmation
/// alert.
/// </summary>
[AddComponentMenu("Gui/Container/Tab grid container")]
public class NewsTabGridContainer : TabGridContainer
{
    #region Overrides of TabGridContainer

    public override void ChildClicked(TabGridElement tge)
    {
        // The element's id is read as a PackName, as Fillpacks encodes it.
        InApp.Purchase(Product.GetPackBundleId((PackName)tge.Enum2Int));
    }

    #endregion

    /// <summary>
    /// Buys the pack held in the inherited inAppPackNameToBuy field, which this subclass's own
    /// click path never sets.
    /// </summary>
    private void CallMakeInAppPurchase()
    {
        InApp.Purchase(Product.GetPackBundleId(inAppPackNameToBuy));
    }

}


[AddComponentMenu("Gui/Container/Tab grid container")]
public class TabGridContainer : UnityBehaviour
{
    /// <summary>
    /// Last child clicked in any grid. OnDestroy resets it to null.
    /// </summary>
    public static TabGridElement clickedTabGridElement = null;

    /// <summary>
    /// Set only by SetElements. ChildClicked decodes ids using this value, so SetElements must run
    /// first.
    /// </summary>
    TabElementType CurrentElementView;
    public UIGrid Grid;
    public Transform GridTransform;
    public GameObject PurchaseUnavailablePrefab;
    public GameObject TabElementGridPrefab;
    public GameObject GameSettingsPrefab;
    public GameObject GraphicsSettingsPrefab;
    public GameObject ControlsSettingsPrefab;
    public ShopItemDetailedInfo ShopItemInfo;

    /// <summary>
    /// Weapon chosen by the last weapon-tab click, readable by other screens.
    /// </summary>
    public static PlayersWeapons DetailedInfoWeapon { get; private set; }

    public static ShieldType DetailedInfoShiled { get; private set; }

    /// <summary>
    /// The detail panel is switched on for every type first. The weapon and armor cases keep it on,
    /// the modifier and money cases turn it off, and the settings cases leave it on.
    /// </summary>
    public void SetElements(TabElementType type)
    {
        CurrentElementView = type;
        ShopItemInfo.gameObject.SetActive(true);
        switch (CurrentElementView)
        {
            case TabElementType.weapon:
                ShopItemInfo.gameObject.SetActive(true);
                FillWeapons();
                break;
            case TabElementType.armor:
                ShopItemInfo.gameObject.SetActive(true);
                FillShileds();
                break;
            case TabElementType.modif:
                ShopItemInfo.gameObject.SetActive(false);
                FillModifiers();
                break;
            case TabElementType.money:
                ShopItemInfo.gameObject.SetActive(false);
                Fillpacks();
                break;
            case TabElementType.settingsContols:
                FillControls();
                break;
            case TabElementType.settingsGame:
                FillGameOptions();
                break;
            case TabElementType.settingsGraphics:
                FillGraphics();
                break;
            default:
                UnityEngine.Debug.LogWarning("Warning: Tab elements: \"" + type + "\" not implemented");
                break;
        }
    }

    /// <summary>
    /// Every click is stored statically first, and then the id is interpreted by the current tab.
    /// Clicks on the settings tabs reach the default warning.
    /// </summary>
    public virtual void ChildClicked(TabGridElement tge)
    {
        clickedTabGridElement = tge;
        switch (CurrentElementView)
        {
            case TabElementType.weapon:

                // In FillWeapons the weapon enum value is the element id, so a direct cast
                // recovers it.
                DetailedInfoWeapon = (PlayersWeapons)(tge.Enum2Int);
                UnityBehaviour.Active(ShopItemInfo.gameObject, true);
                UnityBehaviour.Active(ShopItemInfo.UpgradeParent.gameObject, true);
                ShopItemInfo.SetWeaponInfo(DetailedInfoWeapon);
                break;
            case TabElementType.armor:
                // FillShileds tags every shield with 0, the booster with 1, and each support with
                // its enum value plus 2. This cast sorts out which of these was clicked.
                TabGridElementArmors tgea = (TabGridElementArmors)(tge.Enum2Int);

                if (tgea == TabGridElementArmors.ShieldEnergy)
                {
                    DetailedInfoShiled = (ShieldType)(tge.Enum2Int);
                    UnityBehaviour.Active(ShopItemInfo.gameObject, true);
                    UnityBehaviour.Active(ShopItemInfo.UpgradeParent.gameObject, true);
                    ShopItemInfo.SetShieldInfo(DetailedInfoShiled);
                }
                else if (tgea == TabGridElementArmors.KBooster)
                {
                    UnityBehaviour.Active(ShopItemInfo.gameObject, false);
                    UnityBehaviour.Active(ShopItemInfo.UpgradeParent.gameObject, false);

                    // The booster alert is shown only when it is not owned yet. Once owned, the
                    // click just hides the detail panel.
                    if (!Profile.Current.HasKinematicBooster())
                    {
                        int cost = PriceManager.GetNextUpgradeKinBoosterCost(1);
                        // The first button reads "BuySimple" or "NoMoney" depending on the
                        // balance. The booster purchase callback is attached in both cases.
                        bool enough = Profile.Current.Money - cost >= 0;
                        StringBuilder sb = new StringBuilder();
                        
                        sb.Append(Localization.Get(KinematicBooster.GetLocalizeKey() + "_buy"));
                        
                        GuiManager.ShowAlert(KinematicBooster.GetLocalizeKey(), sb.ToString(), new string[] { enough ? "BuySimple" : "NoMoney", "Cancel" }, new Action[] { KinematicBooster.ByuBooster, null }, null);
                    }
                }
                else
                {
                    // Undoes the plus-2 offset added in FillShileds. Id 2 maps back to support
                    // value 0.
                    AircraftSupportWeaponType support = (AircraftSupportWeaponType)(tge.Enum2Int - 2);
                    UnityBehaviour.Active(ShopItemInfo.gameObject, true);
                    UnityBehaviour.Active(ShopItemInfo.UpgradeParent.gameObject, false);
                    ShopItemInfo.SetSupportInfo(support);
                }                

                break;
            case TabElementType.modif:

                // The modifier enum value is the element id, and FillModifiers never creates an
                // element for none.
                ModifierEffect me = (ModifierEffect)(tge.Enum2Int);
                int countincPack = ModifiersHelper.GetModifierNumInPack(me);
                string modifierName = Modifier.GetModifierName(me);
                // The chosen effect is stored in a static before the alert, so the BuyModifier
                // callback knows what to buy when it is pressed later.
                ModifiersHelper.toBuy = me;
                int cost1 = PriceManager.GetModifierCost(me);
                bool enough1 = Profile.Current.Money - cost1 >= 0;
                StringBuilder sb1 = new StringBuilder();

                sb1.Append(Localization.Get(modifierName));
                sb1.AppendLine().AppendLine();
                // The body shows the localized name, a blank line, the pack count with its price,
                // and then how many the profile owns now.
                sb1.AppendFormat(Localization.Get("By_modifier_count"), countincPack, PriceManager.GetModifierCost(me));
                sb1.AppendLine();
                sb1.AppendFormat(Localization.Get("Now_modifier_count"), Profile.Current.GetModifiersCount(ModifiersHelper.GetTypeOfModifierEffect(me), me));
                
                GuiManager.ShowAlert(modifierName + "_name", sb1.ToString(), new String[] { enough1 ? "BuySimple" : "NoMoney", "Cancel" }, new Action[] { ModifiersHelper.BuyModifier, null }, new bool[] { true, false });
                break;
            case TabElementType.money:
                UnityBehaviour.Active(ShopItemInfo.gameObject, false);
                // The alert with pack contents opens only when the platform allows purchases.
                // Otherwise a fixed notification is shown.
                if (!InApp.CanMakePurchase())
                {
                    GuiManager.ShowAlert("notification", "cannot_make_purchase");
                }
                else
                {
                    // Stored in a field because the purchase happens later, in
                    // CallMakeInAppPurchase, when the alert's buy button is pressed.
                    inAppPackNameToBuy = (PackName)(tge.Enum2Int);
                    Pack packInfo = PackHelper.GetPackInfo(inAppPackNameToBuy);
                    string title = packInfo.Name;
                    StringBuilder sb = new StringBuilder();
                    // Packs with in-game money add a price line and replace the pack name in the
                    // title with the formatted amount plus "SL".
                    if (packInfo.Sl > 0)
                    {
                        sb.Append(Localization.Get("BuySimple")).Append(" ");
                        sb.Append(MoneyHelper.GetFormattedMoneyString(packInfo.Sl)).Append(" SL?");
                        sb.AppendLine();
                        title = string.Format("{0} SL", MoneyHelper.GetFormattedMoneyString(packInfo.Sl));
                    }

                    if (packInfo.Weapons != null)
                    {
                        sb.Append(Localization.Get("Pack_text_weapon_header"));
                        // Short lists get one item per line. With 5 or more weapons, a newline is
                        // skipped after the header and between items, so they run together on one
                        // line.
                        if (packInfo.Weapons.Length < 5)
                        {
                            sb.AppendLine();
                        }
                        foreach (PlayersWeapons weapon in packInfo.Weapons)
                        {
                            sb.Append("  ").Append(Localization.Get(weapon.ToString()));
                            if (packInfo.Weapons.Length < 5)
                            {
                                sb.AppendLine();
                            }
                        }
                    }

                    if (packInfo.PackModifiers != null)
                    {
                        // The modifier header always ends its line. Fewer than 5 modifiers also
                        // adds a blank line, and each modifier then takes its own line.
                        sb.Append(Localization.Get("Pack_text_modifier_header")).AppendLine();
                        if (packInfo.PackModifiers.Length < 5)
                        {
                            sb.AppendLine();
                        }
                        foreach (var packModifier in packInfo.PackModifiers)
                        {
                            string modyfierName = Modifier.GetModifierName(packModifier.Effect);
                            sb.Append("  ").Append(Localization.Get(modyfierName + "_name") + " x " + packModifier.Count);
                            if (packInfo.PackModifiers.Length < 5)
                            {
                                sb.AppendLine();
                            }
                        }
                    }

                    GuiManager.ShowAlert(title, sb.ToString(), new string[] { "BuySimple", "Cancel" }, new Action[] { CallMakeInAppPurchase, null }, null);
                }
                break;
            default:
                UnityEngine.Debug.LogWarning("Warning: Child click on : \"" + CurrentElementView + "\" not implemented");
                break;
        }
    }

    /// <summary>
    /// The detail panel starts hidden until a tab or click turns it on.
    /// </summary>
    void Start()
    {
        UnityBehaviour.Active(ShopItemInfo.gameObject, false);
    }

    /// <summary>
    /// The shift grows with the screen aspect, and the grid moves left by half of it. Both screen
    /// sizes are integers, so 1920 by 1080 divides to 1, giving XOffset 1182 and a grid x of -591.
    /// </summary>
    void SetGridOffset()
    {
        float XOffset = Screen.width / Screen.height * 1182f;
        Grid.transform.localPosition = new Vector3(-XOffset / 2, 0, 0);
    }

    #region FillElements

    /// <summary>
    /// One element per PlayersWeapons value, with the weapon's enum value as its id. RPK is
    /// preloaded in the detail panel.
    /// </summary>
    void FillWeapons()
    {
        SetGridOffset();
        ClearExist();

        ShopItemInfo.SetWeaponInfo(PlayersWeapons.RPK);
        PlayersWeapons[] weapons = (PlayersWeapons[])Enum.GetValues(typeof(PlayersWeapons));
        Bounds gridElementBounds = new Bounds();
        foreach (PlayersWeapons t in weapons)
        {
            TabGridElement tge = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
            // Bounds start with zero size, so only the first created element is measured. Every
            // cell is then sized from that one element.
            if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
            {
                gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tge.Transform);
            }

            // The level is clamped to 0 through the maximum before pricing. The progress value is
            // level over 5, so level 3 shows 0.6.
            int UpgradesLevel = Mathf.Clamp(Profile.Current.WeaponUpgradeLevel(t), 0, WeaponUpgradeHelper.MaxUpgradeLevel);
            tge.SetInfoUpgradable(this, t.ToString(), Profile.Current.HasSurvivalWeapon(t), PriceManager.GetNextUpgradeCost(t, UpgradesLevel), (float)UpgradesLevel / 5, (int)t);
        }
        Grid.arrangement = UIGrid.Arrangement.Vertical;
        // A zero y drag scale limits panel dragging to the horizontal axis.
        panel.gameObject.GetComponent<DraggablePanel>().MovingScale = new Vector2(0.003f, 0.0f);
        SetGridPositionFromBounds(gridElementBounds);
        // The grid is flagged for repositioning and also repositioned immediately, after the cell
        // size has been set.
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    /// <summary>
    /// Lists shields, then the kinematic booster, then aircraft supports, all with ids that
    /// ChildClicked on the armor tab decodes.
    /// </summary>
    void FillShileds()
    {
        SetGridOffset();
        ClearExist();

        ShopItemInfo.SetShieldInfo(ShieldType.Energy);
        ShieldType[] weapons = (ShieldType[])Enum.GetValues(typeof(ShieldType));
        AircraftSupportWeaponType[] supports = (AircraftSupportWeaponType[])Enum.GetValues(typeof(AircraftSupportWeaponType));
        Bounds gridElementBounds = new Bounds();
        foreach (ShieldType t in weapons)
        {
            TabGridElement tge = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
            if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
            {
                gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tge.Transform);
            }
            // An unowned shield keeps level -1. Its progress is 0, and it is priced at level 0,
            // the smaller of -1 + 1 and the maximum.
            int lvl = -1;
            bool has = Profile.Current.HasShiled(t);
            if (has)
            {
                lvl = Mathf.Clamp(Profile.Current.GetShieldLvl(t), 0, ShieldHelper.GetMaxLvl(t));
            }
            // An owned shield at level 2 shows progress 0.6 and the cost of level 3, capped at the
            // shield's maximum level.
            tge.SetInfoUpgradable(this, ShieldHelper.GetLocalizeKey(t), ShieldHelper.GetSpriteName(t), has, PriceManager.GetNextUpgradeCost(t, Mathf.Min(lvl + 1, ShieldHelper.GetMaxLvl(t))), ((float)lvl + 1) / 5, 0);
        }
        // A single booster element always follows the shields and carries id 1.
        TabGridElement tgeKB = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
        if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
        {
            gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tgeKB.Transform);
        }
        bool hasKB = Profile.Current.HasKinematicBooster();
        // When the booster is owned, int.MinValue is passed instead of a price.
        tgeKB.SetInfoConsumable(this, "KinematicBooster_icon", KinematicBooster.GetLocalizeKey(), hasKB ? int.MinValue : PriceManager.GetNextUpgradeKinBoosterCost(1), 1, false, false);

        foreach (AircraftSupportWeaponType supp in supports)
        {
            TabGridElement tge = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
            if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
            {
                gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tge.Transform);
            }
            // A support counts as owned only when the profile has it and it is not a consumable.
            // Consumables therefore always show their price.
            bool has = Profile.Current.HasSurvivalSupport(supp) && !AircraftSupportManager.IsConsumableSupport(supp);
            tge.SetInfoConsumable(this, AircraftSupportHelper.GetSupportName(supp), AircraftSupportHelper.GetSupportName(supp), has ? int.MinValue : PriceManager.GetSupportCost(supp), (int)supp + 2, false, false);
        }

        Grid.arrangement = UIGrid.Arrangement.Vertical;
        panel.gameObject.GetComponent<DraggablePanel>().MovingScale = new Vector2(0.003f, 0.0f);
        SetGridPositionFromBounds(gridElementBounds);
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    /// <summary>
    /// Lists every modifier effect except none, using the effect's enum value as the id.
    /// </summary>
    void FillModifiers()
    {
        SetGridOffset();
        ClearExist();

        ModifierEffect[] weapons = (ModifierEffect[])Enum.GetValues(typeof(ModifierEffect));
        Bounds gridElementBounds = new Bounds();
        foreach (ModifierEffect t in weapons)
        {
            if (t == ModifierEffect.none)
                continue;

            TabGridElement tge = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
            if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
            {
                gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tge.Transform);
            }
            tge.SetInfoConsumable(this, ModifiersHelper.GetModifierSpriteName(t), Modifier.GetModifierName(t) + "_name", PriceManager.GetModifierCost(t), (int)t, false, false);
        }
        Grid.arrangement = UIGrid.Arrangement.Vertical;
        panel.gameObject.GetComponent<DraggablePanel>().MovingScale = new Vector2(0.003f, 0.0f);
        SetGridPositionFromBounds(gridElementBounds);
        Grid.repositionNow = true;
        Grid.Reposition();
    }
    
    /// <summary>
    /// Lists every pack with its enum value as the id. The true flag is passed only for packs, and
    /// the last argument marks discounted packs.
    /// </summary>
    void Fillpacks()
    {
        SetGridOffset();
        ClearExist();
        Bounds gridElementBounds = new Bounds();

        PackName[] packs = (PackName[])Enum.GetValues(typeof(PackName));
        foreach (PackName p in packs)
        {
            Pack pack = PackHelper.GetPackInfo(p);
            TabGridElement tge = UnityBehaviour.InstantiateAttach<TabGridElement>(GridTransform, TabElementGridPrefab, Vector3.zero, Quaternion.identity);
            if (Globals.Vector3Equal(gridElementBounds.size, Vector3.zero))
            {
                gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(tge.Transform);
            }
            // A pack is treated as plain money only when it has money and no weapons or modifiers.
            bool justMoney = pack.Sl > 0 && pack.PackModifiers == null && pack.Weapons == null;
            string spriteName = "shop_coins";
            if (justMoney)
            {
                spriteName =  "shop_coins";
            }
            else if (PriceManager.GetPackCost(p) >= 5f)
            {
                // Item packs costing 5 or more get the gold box icon, and cheaper ones get the
                // plain box. Money-only packs keep the coins icon whatever they cost.
                spriteName = "shop_box_gold";
            } 
            else
            {
                spriteName = "shop_box";
            }
            // Money-only packs are titled with the formatted amount plus "SL", and all others with
            // the pack name.
            string title = justMoney ? string.Format("{0} SL", MoneyHelper.GetFormattedMoneyString(pack.Sl)) : pack.Name;
            tge.SetInfoConsumable(this, spriteName, title, PriceManager.GetPackCost(p), (int)p, true, PriceManager.IsPackDiscount(p));
        }
        Grid.arrangement = UIGrid.Arrangement.Vertical;
        panel.gameObject.GetComponent<DraggablePanel>().MovingScale = new Vector2(0.003f, 0.0f);
        SetGridPositionFromBounds(gridElementBounds);
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    /// <summary>
    /// Each settings tab puts a single panel prefab in the grid. It repositions first and then
    /// measures the whole grid, so the cell size comes from the laid-out panel.
    /// </summary>
    void FillControls()
    {
        ClearExist();
        UnityBehaviour.InstantiateAttach(GridTransform, ControlsSettingsPrefab, Vector3.zero, Quaternion.identity);
        Grid.repositionNow = true;
        Grid.Reposition();
        Bounds gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(GridTransform);
        SetGridPositionFromBounds(gridElementBounds);
    }

    void FillGameOptions()
    {
        ClearExist();
        UnityBehaviour.InstantiateAttach(GridTransform, GameSettingsPrefab, Vector3.zero, Quaternion.identity);
        Grid.repositionNow = true;
        Grid.Reposition();
        Bounds gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(GridTransform);
        SetGridPositionFromBounds(gridElementBounds);    
    }

    void FillGraphics()
    {
        ClearExist();
        UnityBehaviour.InstantiateAttach(GridTransform, GraphicsSettingsPrefab, Vector3.zero, Quaternion.identity);
        Grid.repositionNow = true;
        Grid.Reposition();
        Bounds gridElementBounds = NGUIMath.CalculateRelativeWidgetBounds(GridTransform);
        SetGridPositionFromBounds(gridElementBounds);
    }
    #endregion

    #region Generatic

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so childCount stays stable while this
    /// loop runs.
    /// </summary>
    void ClearExist()
    {
        for (int i = 0; i < GridTransform.childCount; i++)
        {
            UnityEngine.Object.Destroy(GridTransform.GetChild(i).gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Sets cell size, not position: each cell is the measured size plus padding. A 200 by 100
    /// element gives 225 by 125 cells.
    /// </summary>
    void SetGridPositionFromBounds(Bounds b, float padding = 25)
    {
        Grid.cellHeight = b.size.y + padding;
        Grid.cellWidth = b.size.x + padding;
    }

    /// <summary>
    /// Alert callback for the money tab. It buys the pack that ChildClicked stored.
    /// </summary>
    void CallMakeInAppPurchase()
    {
        InApp.Purchase(Product.GetPackBundleId(inAppPackNameToBuy));
    }

    /// <summary>
    /// Clears the static reference so it does not outlive this grid.
    /// </summary>
    void OnDestroy()
    {
        clickedTabGridElement = null;
    }

    #region Fields
    /// <summary>
    /// Pack picked in the last money-tab click, waiting for the alert's buy button.
    /// </summary>
    protected PackName inAppPackNameToBuy;

    public UIPanel panel;
    #endregion
}
