/*
 * Shows the shop card for one shield type and handles buying, upgrading and selling it against the
 * current profile's money. SetInfo reads the owned level into UpgrLevel and then rebuilds the stat
 * sliders, the labels and the sell button from it. Sell and UpgradeClicked change the profile and
 * then call SetInfo again. A purchase without enough money shows an alert that sends the user to
 * the money tab of the shop.
 */
using System;
using UnityEngine;

public class ShieldDetailedInfo : ContainerElementBase
{
    public GameObject SellBtn;

    public UILocalize SellName;
    public GameObject SliderControlPrefab;
    public Transform SlidersTrans;
    public UIFilledSprite UpgadeSprite;
    /// <summary>
    /// The value is -1 when the shield is not owned. Otherwise it is the owned upgrade level.
    /// </summary>
    private int UpgrLevel;
    public UILocalize UpgradeName;

    public UILocalize WeaponName;

    private Shield curInfo;
    private ShieldType shieldType;
    public UISprite weaponSprite;
    
    readonly Vector3 SlidersOffset = new Vector3(0, -40, 0);

    /// <summary>
    /// This property points to the instance that last ran SetInfo.
    /// </summary>
    public static ShieldDetailedInfo Current { get; private set; }

    public override void Init()
    {
    }

    public void SetInfo(ShieldType shieldType)
    {
	    Current = this;
        this.shieldType = shieldType;
        UpgrLevel = -1;
        if (Profile.Current.HasShiled(shieldType))
        {
            UpgrLevel = Profile.Current.GetShieldLvl(shieldType);
        }

        // When the shield is not owned, the level-0 stats are shown, since buying grants level 0.
        if (UpgrLevel < 0)
        {
            curInfo = ShieldHelper.GetInfo(shieldType, 0);
        }
        else
        {
            curInfo = ShieldHelper.GetInfo(shieldType, UpgrLevel);
        }

        SetSliders();

        WeaponName.key = ShieldHelper.GetLocalizeKey(shieldType);
        // The fill rises by one fifth per level. Not owned gives 0, level 0 gives 0.2 and level 4
        // gives 1.0.
        UpgadeSprite.fillAmount = (UpgrLevel + 1) / 5f;
        // The sell cost goes into {0} and 1 goes into {1} of the localized "Sell" format.
        SellName.key = string.Format(Localization.Get("Sell"), PriceManager.GetSellCost(shieldType, UpgrLevel), 1);
        SellBtn.Active(UpgrLevel >= 0);

        // The button label reads full upgrade at the maximum level. When not owned, it shows the
        // buy price of level 0. Otherwise it shows the price of the next level.
        if (UpgrLevel == ShieldHelper.GetMaxLvl(shieldType))
        {
            UpgradeName.key = Localization.Get("FullUpgrade");
        }
        else if (UpgrLevel < 0)
        {
            UpgradeName.key = string.Format(Localization.Get("Buy"), PriceManager.GetNextUpgradeCost(shieldType, 0));
        }
        else
        {
            UpgradeName.key = string.Format(Localization.Get("Upgrade"), PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1));
        }

        weaponSprite.spriteName = shieldType.ToString() + "_icon_small";
    }

    public void OnEnable()
    {
        SellBtn.Active(UpgrLevel >= 0);
    }

    public void Sell()
    {
        if (UpgrLevel >= 0)
        {
            // The cost is read before RemoveShield, while the level is still owned.
            int cost = PriceManager.GetSellCost(shieldType, UpgrLevel);
            Profile.Current.RemoveShield(shieldType);
            Profile.Current.AddMoney(cost);
            SetInfo(shieldType);
        }
    }

    public void UpgradeClicked()
    {
        // At the maximum level nothing happens, and the card is not refreshed.
        if (UpgrLevel < ShieldHelper.GetMaxLvl(shieldType))
        {
            if (UpgrLevel < 0)
            {
                var cost = PriceManager.GetNextUpgradeCost(shieldType, 0);
                // The purchase goes ahead only if the money would not drop below zero. Money equal
                // to the cost is enough.
                if (Profile.Current.Money - cost >= 0)
                {
                    Profile.Current.AddShield(shieldType, 0);
                    Profile.Current.SubMoney(cost);
                    Analytics.LogEvent("SL Buying", "Buy Shield", shieldType.ToString(), 0);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new[] { (Action)NoMoneyRedirect });
                }
            }
            else
            {
                var cost = PriceManager.GetNextUpgradeCost(shieldType, UpgrLevel + 1);
                if (Profile.Current.Money - cost >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Upgrade Shield", string.Concat(shieldType, " - ", (UpgrLevel + 1)), 0);
                    Profile.Current.AddShield(shieldType, UpgrLevel + 1);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new[] { "OK" }, new[] { (Action)NoMoneyRedirect });
                }
            }
            // The card is refreshed after every attempt, including the one that shows the no-money
            // alert.
            SetInfo(shieldType);
        }
    }

    private void NoMoneyRedirect()
    {
        // Clearing the history and opening the main menu first makes the main menu the screen
        // behind the shop.
        GuiManager.ClearNavigationHistory();
        GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        // The tab is set before the shop opens, so the shop starts on the money tab.
        TabContainerShop.ActiveTab = TabElementType.money;
        GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
    }

    private void SetSliders()
    {
        CleanUpSliders();
        int num = 0;
        int maxLvl = ShieldHelper.GetMaxLvl(shieldType);
        // Each bar compares the current value with the next level's value. At the maximum level it
        // compares with itself. With UpgrLevel 1 and a maximum of 4, levels 1 and 2 are compared.
        // When not owned, -1 gives level 0 on both sides.
        int maxValueLevel = (UpgrLevel < maxLvl ? UpgrLevel + 1 : UpgrLevel);
        var maxValueInfo = ShieldHelper.GetInfo(shieldType, maxValueLevel);

        // Each slider is placed 40 units below the one before it, which gives y offsets of 0, -40,
        // -80 and -120.
        var slider = SlidersTrans.InstantiateAttach<SliderControl>(SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * num);
        slider.SetInfo("ShieldHP", curInfo.HP, maxValueInfo.HP, 2500f, true);
        num++;
        slider = SlidersTrans.InstantiateAttach<SliderControl>(SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * num);
        // The recharge timeout is inverted so that a shorter timeout shows as a larger value. For
        // example, 5 s becomes 0.2 and 4 s becomes 0.25.
        slider.SetInfo("ShieldRechTimeot", 1f / curInfo.RechargeTimeout, 1f / maxValueInfo.RechargeTimeout, 0.2f, false);
        num++;
        slider = SlidersTrans.InstantiateAttach<SliderControl>(SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * num);
        slider.SetInfo("ShieldRechSpeed", curInfo.RechargeSpeed, maxValueInfo.RechargeSpeed, 220f, false);
        num++;
        slider = SlidersTrans.InstantiateAttach<SliderControl>(SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * num);
        // The charge cost uses level 0 when the shield is not owned, matching the stats shown in
        // curInfo.
        slider.SetInfo("ShieldCost", PriceManager.GetChargeCost(shieldType, (UpgrLevel < 0 ? 0 : UpgrLevel)), PriceManager.GetChargeCost(shieldType, maxValueLevel), 800f, true);
    }

    void CleanUpSliders()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
        // during this loop and indexing by i reaches every child.
        for (int i = 0; i < SlidersTrans.childCount; i++)
        {
            Destroy(SlidersTrans.GetChild(i).gameObject);
        }
    }
}
