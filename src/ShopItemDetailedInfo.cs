/*
 * Fills a shop detail panel for one weapon, shield or support item and handles its buy, upgrade
 * and sell buttons. A Set*Info call records the item kind, reads the owned level from
 * Profile.Current, picks the stats and prices and rebuilds the comparison sliders. A level below
 * zero means the item is not owned, so stats and prices for level 0 are shown. Button handlers
 * change the profile and then call the matching Set*Info again to redraw the panel. The static
 * Current points to the panel filled most recently.
 */
using System.Text;
using Assets.Scripts.Utils;
using UnityEngine;

public class ShopItemDetailedInfo : ContainerElementBase
{
    /// <summary>
    /// Set by each Set*Info call, so it always refers to the panel that was filled last.
    /// </summary>
    public static ShopItemDetailedInfo Current { get; private set; }
    /// <summary>
    /// Chooses which handler Sell and UpgradeClicked run. Sell reads this field, while
    /// UpgradeClicked reads Current.Type.
    /// </summary>
    public ShopItemType Type;
    public GameObject SellBtn;
    public UILabel SellValueLabel;
    public GameObject SliderControlPrefab;
    public Transform SlidersTrans;
    public UILabel UpgradeValueLabel;
    public UILabel UpgradeButtonLabel;
    public UILabel ItemName;
    public UILabel ItemDescription;
    public UIFilledSprite UpgadeSprite;
    public UISprite ItemSprite;
    public UILabel ItemDetailedDescription;
    public GameObject UpgradeParent;

    /// <summary>
    /// Owned level of the shown weapon or shield, or a negative value when it is not owned.
    /// </summary>
    private int UpgrLevel;
    private WeaponInfo curWeaponInfo;
    private Shield curShieldInfo;

    /// <summary>
    /// Slider n is placed at n times this offset, so the third slider sits at y = -146.
    /// </summary>
    private readonly Vector3 SlidersOffset = new Vector3(0, -73, 0);

    private PlayersWeapons WeaponType;
    
    private ShieldType shieldType;

    public override void Init()
    {
    }

    /// <summary>
    /// Uses the weapon's stats at its owned level, or at level 0 when WeaponUpgradeHelper reports
    /// no level. The button then offers Buy, Upgrade or FullUpgrade based on that level.
    /// </summary>
    public void SetWeaponInfo(PlayersWeapons pw)
    {
        Current = this;
        Current.Type = ShopItemType.Weapon;
        WeaponType = pw;
        UpgrLevel = Profile.Current.WeaponUpgradeLevel(pw, false);
        if (UpgrLevel < 0)
        {
            curWeaponInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, 0);
        }
        else
        {
            curWeaponInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, UpgrLevel);
        }

        // Runs after curWeaponInfo is set because the sliders compare it against the next level.
        SetWeaponSliders();

        ItemName.text = Localization.Get(pw.ToString()).ToUpper();
        UnityBehaviour.Active(ItemDescription.gameObject);
        ItemDescription.text = Localization.Get(pw.ToString() + "_info");
        // For example, level 2 with a maximum of 5 fills the bar to 0.4.
        UpgadeSprite.fillAmount = ((float) UpgrLevel)/WeaponUpgradeHelper.MaxUpgradeLevel;
        SellValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetSellCost(pw, UpgrLevel));
           
        // Only owned weapons can be sold.
        UnityBehaviour.Active(SellBtn, UpgrLevel >= 0);

        if (UpgrLevel == WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            UpgradeValueLabel.text = 0.ToString();
            UpgradeButtonLabel.text = Localization.Get("FullUpgrade").ToUpper();
        }
        else if (UpgrLevel < 0)
        {
            UpgradeValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetNextUpgradeCost(pw, 0));
            UpgradeButtonLabel.text = Localization.Get("Buy").ToUpper();
        }
        else
        {
            // The price shown is for the next level, so at level 2 it is the cost of level 3.
            UpgradeValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetNextUpgradeCost(pw, UpgrLevel + 1));
            UpgradeButtonLabel.text = Localization.Get("Upgrade").ToUpper();
        }
        ItemSprite.spriteName = pw + "_icon";
        UnityBehaviour.Active(ItemDetailedDescription.gameObject, false);
    }

    /// <summary>
    /// Shield version of SetWeaponInfo. Ownership is checked with HasShiled first, so UpgrLevel
    /// stays at -1 for shields that are not owned.
    /// </summary>
    public void SetShieldInfo(ShieldType shieldType)
    {
        Current = this;
        Current.Type = ShopItemType.Shield;
        this.shieldType = shieldType;
        UpgrLevel = -1;
        if (Profile.Current.HasShiled(shieldType))
        {
            UpgrLevel = Profile.Current.GetShieldLvl(shieldType);
        }

        if (UpgrLevel < 0)
        {
            curShieldInfo = ShieldHelper.GetInfo(shieldType, 0);
        }
        else
        {
            curShieldInfo = ShieldHelper.GetInfo(shieldType, UpgrLevel);
        }


        SetShieldSliders();

        ItemName.text = Localization.Get(ShieldHelper.GetLocalizeKey(shieldType)).ToUpper();
        UnityBehaviour.Active(ItemDescription.gameObject);
        ItemDescription.text = Localization.Get(ShieldHelper.GetLocalizeKey(shieldType) + "_info");
        // The bar is shifted by one, so level -1 fills 0 and level 4 fills 1.
        UpgadeSprite.fillAmount = (UpgrLevel + 1)/5.0f;
        SellValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetSellCost(shieldType, UpgrLevel));

        UnityBehaviour.Active(SellBtn,UpgrLevel >= 0);

        if (UpgrLevel == ShieldHelper.GetMaxLvl(ShieldType.Energy))
        {
            UpgradeValueLabel.text = 0.ToString();
            UpgradeButtonLabel.text = Localization.Get("FullUpgrade").ToUpper();
        }
        else if (UpgrLevel < 0)
        {
            UpgradeValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetNextUpgradeCost(shieldType, 0));
            UpgradeButtonLabel.text = Localization.Get("Buy").ToUpper();
        }
        else
        {
            UpgradeValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1));
            UpgradeButtonLabel.text = Localization.Get("Upgrade").ToUpper();
        }
        ItemSprite.spriteName = ShieldHelper.GetSpriteName(shieldType);
        UnityBehaviour.Active(ItemDetailedDescription.gameObject, false);
    }

    /// <summary>
    /// Supports have no levels or sliders. Items that are not owned, and consumables, which can be
    /// bought again, show their price and a Buy button. Owned permanent supports show a zero price
    /// and a label saying they are bought.
    /// </summary>
    public void SetSupportInfo(AircraftSupportWeaponType type)
    {
        Current = this;
        Current.Type = ShopItemType.Support;
        CleanUpSliders();

        // The Sell switch has no Support case, so the sell button stays hidden here.
        UnityBehaviour.Active(SellBtn, false);
        UnityBehaviour.Active(ItemDescription.gameObject, false);

        bool isConsumable = AircraftSupportManager.IsConsumableSupport(type);

        if (!Profile.Current.HasSurvivalSupport(type) || isConsumable)
        {
            UpgradeValueLabel.text = MoneyHelper.GetFormattedMoneyString(PriceManager.GetSupportCost(type));
            UpgradeButtonLabel.text = Localization.Get("Buy").ToUpper();

            string suportText = AircraftSupportHelper.GetSupportName(type);
            // Stores the selected support in a static field, which UpgradeSupportClicked and
            // AircraftSupportHelper.BuySupport read later.
            AircraftSupportHelper.supporToBy = type;

            ItemName.text = Localization.Get(suportText).ToUpper();

            int cost = PriceManager.GetSupportCost(type);
            Profile p = Profile.Current;
            bool canBuyThis = (p.Money - cost >= 0);
            StringBuilder builder = new StringBuilder();

            // Consumables use the "_buy" text, and their description adds a line with how many the
            // player owns now.
            builder.Append(Localization.Get((isConsumable ? (suportText + "_buy") : (suportText + "_info"))));
            if (isConsumable)
            {
                builder.AppendLine()
                       .AppendLine();
                builder.AppendFormat(Localization.Get("Now_modifier_count"), Profile.Current.ConsumableSupportCount(type, false));
            }
            ItemDetailedDescription.text = builder.ToString();
            UnityBehaviour.Active(ItemDetailedDescription.gameObject);

            ItemSprite.spriteName = AircraftSupportHelper.GetSupportName(type);
        }
        else
        {
            UpgradeValueLabel.text = 0.ToString();
            UpgradeButtonLabel.text = Localization.Get("Buyed").ToUpper();

            string suportText = AircraftSupportHelper.GetSupportName(type);
            AircraftSupportHelper.supporToBy = type;
            ItemName.text = Localization.Get(suportText);



            int cost = PriceManager.GetSupportCost(type);
            Profile p = Profile.Current;
            StringBuilder builder = new StringBuilder();

            builder.Append(Localization.Get((isConsumable ? (suportText + "_buy") : (suportText + "_info"))));
            ItemDetailedDescription.text = builder.ToString();
            UnityBehaviour.Active(ItemDetailedDescription.gameObject);
            ItemSprite.spriteName = AircraftSupportHelper.GetSupportName(type);
        }
        SellValueLabel.text = 0.ToString();
    }


    public void OnEnable()
    {

    }

    /// <summary>
    /// Does nothing for Support, since it has no case here.
    /// </summary>
    public void Sell()
    {

        switch (Type)
        {
            case ShopItemType.Weapon:
                SellWeapon();
                break;
            case ShopItemType.Shield:
                SellShield();
                break;
        }
        
    }
    public void UpgradeClicked()
    {
        switch (Current.Type)
        {
            case ShopItemType.Weapon:
                UpgradeWeaponClicked();
                break;
            case ShopItemType.Shield:
                UpgradeShieldClicked();
                break;
            case ShopItemType.Support:
                UpgradeSupportClicked();
                break;
        }
    }

    /// <summary>
    /// Selling is refused while the profile holds only one weapon. The weapon is removed, the sell
    /// price is added as money and the panel is redrawn, now showing the weapon as not owned.
    /// </summary>
    private void SellWeapon()
    {
        if (Profile.Current.GetNumOfWeapons() > 1)
        {
            if (UpgrLevel >= 0)
            {
                // The price is read before RemoveWeapon, while UpgrLevel still holds the owned
                // level.
                var cost = PriceManager.GetSellCost(WeaponType, UpgrLevel);
                Profile.Current.RemoveWeapon(WeaponType);
                Profile.Current.AddMoney(cost);
                SetWeaponInfo(WeaponType);
            }
        }
        else
        {
            // Shows an error alert with a single OK button that has no action attached.
            GuiManager.ShowAlert(null, "ErrorLastWeapon", new[] { "OK" }, new System.Action[1], null);
        }
    }

    /// <summary>
    /// Unlike SellWeapon, this has no check for the last item.
    /// </summary>
    private void SellShield()
    {
        if (UpgrLevel >= 0)
        {
            var cost = PriceManager.GetSellCost(shieldType, UpgrLevel);
            Profile.Current.RemoveShield(shieldType);
            Profile.Current.AddMoney(cost);
            SetShieldInfo(shieldType);
        }   
    }

    /// <summary>
    /// Does nothing once the maximum level is reached. Otherwise it buys level 0 or upgrades by one
    /// level if the money covers the cost, and shows the NoMoney alert if it does not. The panel is
    /// redrawn and achievements are checked after every attempt, including failed ones.
    /// </summary>
    private void UpgradeWeaponClicked()
    {
        if (UpgrLevel < WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            if (UpgrLevel < 0)
            {
                int cost = PriceManager.GetNextUpgradeCost(WeaponType, 0);
                // Equal money and cost is enough. For example, 500 money with a cost of 500 leaves
                // 0 and the purchase goes through.
                if ((Profile.Current.Money - cost) >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Buy Weapon", this.WeaponType.ToString(), 0);
                    Profile.Current.AddWeapon(WeaponType, 0);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new System.Action[] { NoMoneyRedirect, }, null);
                }
            }
            else
            {
                int cost = PriceManager.GetNextUpgradeCost(WeaponType, UpgrLevel + 1);
                if ((Profile.Current.Money - cost) >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Upgrade Weapon", this.WeaponType.ToString() + " - " + (UpgrLevel + 1), 0);
                    Profile.Current.UpgradeWeapon(WeaponType);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new System.Action[] { NoMoneyRedirect, }, null);
                }
            }
            SetWeaponInfo(WeaponType);
            AchievementHelper.ProcessAchievemnts();
        }
    }

    /// <summary>
    /// Follows the same flow as UpgradeWeaponClicked. An upgrade stores the shield at UpgrLevel + 1
    /// through AddShield instead of calling a separate upgrade method.
    /// </summary>
    private void UpgradeShieldClicked()
    {
        if (UpgrLevel < ShieldHelper.GetMaxLvl(shieldType))
        {
            if (UpgrLevel < 0)
            {
                int cost = PriceManager.GetNextUpgradeCost(shieldType, 0);
                if ((Profile.Current.Money - cost) >= 0)
                {
                    Profile.Current.AddShield(shieldType, 0);
                    Profile.Current.SubMoney(cost);
                    Analytics.LogEvent("SL Buying", "Buy Shield", this.shieldType.ToString(), 0);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new System.Action[] { NoMoneyRedirect, }, null);
                }
            }
            else
            {
                int cost = PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1);
                if ((Profile.Current.Money - cost) >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Upgrade Shield", this.shieldType.ToString() + " - " + (UpgrLevel + 1), 0);
                    Profile.Current.AddShield(shieldType, UpgrLevel + 1);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new System.Action[] { NoMoneyRedirect, }, null);
                }
            }
            SetShieldInfo(shieldType);
        }
    }

    /// <summary>
    /// Runs the same ownership and consumable check as SetSupportInfo, so nothing happens for a
    /// permanent support that is already owned.
    /// </summary>
    private void UpgradeSupportClicked()
    {
        if (!Profile.Current.HasSurvivalSupport(AircraftSupportHelper.supporToBy) || AircraftSupportManager.IsConsumableSupport(AircraftSupportHelper.supporToBy))
        {
            AircraftSupportHelper.BuySupport();
            SetSupportInfo(AircraftSupportHelper.supporToBy);
        }
    }

    /// <summary>
    /// The alert's OK action. On the shop screen it steps back in history, selects the money tab
    /// and opens the shop again so that tab is shown.
    /// </summary>
    private void NoMoneyRedirect()
    {
        if (GuiManager.CurrentScreen == GUIScreen.ShopScreen)
        {
            GuiManager.HistoryBack();
            TabContainerShop.ActiveTab = TabElementType.money;
            GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
        }
    }

    /// <summary>
    /// Builds six sliders, each comparing the current stats with the next level and the maximum
    /// level. Time, rate and scatter values are inverted, so smaller raw values give longer bars.
    /// </summary>
    private void SetWeaponSliders()
    {
        var maxLvl = WeaponUpgradeHelper.MaxUpgradeLevel;
        // The next level is clamped to the range 0 to max. For example, level -1 gives 0, level 2
        // gives 3 and the maximum level stays at the maximum.
        var level = Mathf.Clamp(UpgrLevel < maxLvl ? UpgrLevel + 1 : UpgrLevel, 0, WeaponUpgradeHelper.MaxUpgradeLevel);
        var next = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, level);
        var max = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, maxLvl);
        // The inverted values use 1/x, so a zero ShootingRate, ReloadTime or ScatterAngleDeg would
        // give an infinite value. Scatter is multiplied by 10 to scale it.
        CleanUpSliders();

        int index = 0;

        SliderControl control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("Damage", curWeaponInfo.Damage, next.Damage, max.Damage, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("Mag", curWeaponInfo.Ammo, next.Ammo, max.Ammo, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("ShotRate", 1f / curWeaponInfo.ShootingRate, 1f / next.ShootingRate, 1f / max.ShootingRate, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("ReloadTime", 1f / curWeaponInfo.ReloadTime, 1f / next.ReloadTime, 1f / max.ReloadTime, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("Scatter", 1f / curWeaponInfo.ScatterAngleDeg * 10f, 1f / next.ScatterAngleDeg * 10f, 1f / max.ScatterAngleDeg * 10f, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("InstTime", curWeaponInfo.InstallTime, next.InstallTime, max.InstallTime, true);
        index++;
    }

    /// <summary>
    /// Builds four shield sliders comparing the current and next level. Each slider's third
    /// argument is a fixed constant instead of a value looked up for the maximum level.
    /// </summary>
    private void SetShieldSliders()
    {
        CleanUpSliders();

        int index = 0;

        var maxLvl = ShieldHelper.GetMaxLvl(shieldType);
        // Not clamped like the weapon version, so level -1 shows level 0 as the next level.
        var level = UpgrLevel < maxLvl ? UpgrLevel + 1 : UpgrLevel;

        var curr = curShieldInfo;
        var next = ShieldHelper.GetInfo(shieldType, level);

        SliderControl control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("ShieldHP", curr.HP, next.HP, 2500, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("ShieldRechTimeot", 1f / curr.RechargeTimeout, 1f / next.RechargeTimeout, 0.2f, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        control.SetInfo("ShieldRechSpeed", curr.RechargeSpeed, next.RechargeSpeed, 22f * 10f, true);
        index++;
        control = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * index);
        // A shield that is not owned shows the charge cost of level 0 as its current value.
        control.SetInfo("ShieldCost", PriceManager.GetChargeCost(shieldType, UpgrLevel < 0 ? 0 : UpgrLevel), PriceManager.GetChargeCost(shieldType, level), 8 * 100, true);
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount stays the same while
    /// this loop runs and every old slider is removed.
    /// </summary>
    private void CleanUpSliders()
    {
        for (int i = 0; i < SlidersTrans.childCount; i++)
        {
             Destroy(SlidersTrans.GetChild(i).gameObject);
        }
    }
}
