/*
 * Shows one weapon's stats, upgrade state, and buy, upgrade and sell buttons, all driven by the
 * profile's upgrade level for that weapon. A negative level is handled as not owned: the buy path
 * runs, the sell button hides, and level 0 stats are shown. SetInfo is the single refresh point.
 * It rebuilds the stat sliders and labels, and Sell and UpgradeClicked call it again after
 * changing the profile. When money is short, the player is sent to the shop with the money tab
 * preset.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utils;

[AddComponentMenu("Gui/Container/Weapon detailed info")]
public class WeaponDetailedInfo : ContainerElementBase
{
    /// <summary>
    /// Vertical step between slider rows. Row n sits at y = -60n.
    /// </summary>
    readonly Vector3 SlidersOffset = new Vector3(0, -60, 0);
    public GameObject SellBtn;
    public UILocalize SellName;
    public GameObject SliderControlPrefab;
    public Transform SlidersTrans;
    public UILocalize UpgradeName;
    public UILocalize WeaponName;
    public UIFilledSprite UpgadeSprite;
    public UISprite weaponSprite;
    /// <summary>
    /// Cached by SetInfo from the profile. Values below 0 take the not-owned paths.
    /// </summary>
    int UpgrLevel;

    WeaponInfo curInfo;

    public static WeaponDetailedInfo Current { get; private set; }


    public PlayersWeapons WeaponType { get; private set; }

    #region Overrides of ContainerElementBase

    public override void Init()
    {
    }

    #endregion

    #region DetailedWeaponInfoContainer
    /// <summary>
    /// Marks this panel as Current and reads the level. It shows stats for that level, or for level
    /// 0 when the weapon is not owned, then rebuilds the sliders and sets the labels. With level 2
    /// and a maximum of 4, the upgrade bar is half full.
    /// </summary>
    public void SetInfo(PlayersWeapons pw)
    {
        Current = this;
        WeaponType = pw;
        UpgrLevel = Profile.Current.WeaponUpgradeLevel(pw);
        if (UpgrLevel < 0)
        {
            curInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, 0);
        }
        else
        {
            curInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(pw, UpgrLevel);   
        }

        SetSliders();
        WeaponName.key = pw.ToString();
        UpgadeSprite.fillAmount = (float)UpgrLevel / WeaponUpgradeHelper.MaxUpgradeLevel;
        SellName.key = String.Format(Localization.Get("Sell"), PriceManager.GetSellCost(pw, UpgrLevel), 1);
        // Only an owned weapon can be sold.
        UnityBehaviour.Active(SellBtn, UpgrLevel >= 0);
        // A maxed weapon shows FullUpgrade. An unowned one is offered at the level 0 price, and an
        // owned one at the price of the next level.
        if (UpgrLevel == WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            UpgradeName.key = Localization.Get("FullUpgrade");
        }
        else
        {
            if (UpgrLevel < 0)
            {
                UpgradeName.key = String.Format(Localization.Get("Buy"), PriceManager.GetNextUpgradeCost(pw,0));
            }
            else
            {
                UpgradeName.key = String.Format(Localization.Get("Upgrade"), PriceManager.GetNextUpgradeCost(pw, UpgrLevel + 1));
            }           
        }
        weaponSprite.spriteName = pw.ToString() + "_icon";
    }

    /// <summary>
    /// Reapplies the sell button state from the level cached by the last SetInfo.
    /// </summary>
    public void OnEnable()
    {
        UnityBehaviour.Active(SellBtn, UpgrLevel >= 0);
    }

    /// <summary>
    /// Selling is refused with an alert when the profile holds one weapon or fewer. An unowned
    /// weapon is ignored silently. A sale pays the price for the current level, removes the weapon
    /// and refreshes.
    /// </summary>
    public void Sell()
    {
        if (Profile.Current.GetNumOfWeapons() > 1)
        {
            if (UpgrLevel >= 0)
            {
                int cost = PriceManager.GetSellCost(WeaponType, UpgrLevel);
                Profile.Current.RemoveWeapon(WeaponType);
                Profile.Current.AddMoney(cost);
                SetInfo(WeaponType);
            }
        }
        else
        {
            GuiManager.ShowAlert(null, "ErrorLastWeapon", new string[] { "OK" }, new System.Action[1], null);
        }
    }


    /// <summary>
    /// Does nothing at the maximum level. Otherwise it buys at the level 0 price or upgrades at the
    /// next level's price, but only when the money covers the cost. The panel refresh and
    /// achievement check run even when the purchase fails.
    /// </summary>
    public void UpgradeClicked()
    {
        if (UpgrLevel < WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            if (UpgrLevel < 0)
            {
                int cost = PriceManager.GetNextUpgradeCost(WeaponType, 0);
                if (Profile.Current.Money - cost >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Buy Weapon", WeaponType.ToString(), 0);
                    Profile.Current.AddWeapon(WeaponType, 0);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new System.Action[] { NoMoneyRedirect }, null);
                }
                
            }
            else
            {
                int cost = PriceManager.GetNextUpgradeCost(WeaponType, UpgrLevel + 1);
                if (Profile.Current.Money - cost >= 0)
                {
                    Analytics.LogEvent("SL Buying", "Upgrade Weapon", WeaponType.ToString() + " - " + (UpgrLevel + 1), 0);
                    Profile.Current.UpgradeWeapon(WeaponType);
                    Profile.Current.SubMoney(cost);
                }
                else
                {
                    GuiManager.ShowAlert(null, "NoMoney", new string[] { "OK" }, new System.Action[] { NoMoneyRedirect }, null);
                }
            }
            SetInfo(WeaponType);
            AchievementHelper.ProcessAchievemnts();
        }
    }

    /// <summary>
    /// Clears history and opens the main menu, then the shop. ActiveTab is set before the shop is
    /// shown, so a shop tab container built afterwards selects the money tab.
    /// </summary>
    void NoMoneyRedirect()
    {
        GuiManager.ClearNavigationHistory();
        GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
        TabContainerShop.ActiveTab = TabElementType.money;
        GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);        
    }
    #endregion


    /// <summary>
    /// Each slider gets the current value, the value at the next level, and the value at the
    /// maximum. The next level is level + 1, capped at the maximum and clamped at 0. For a maximum
    /// of 5: level -1 gives 0, level 2 gives 3, and level 5 stays 5.
    /// </summary>
    void SetSliders()
    {
        int MaxR = WeaponUpgradeHelper.MaxUpgradeLevel;
        int curR = Mathf.Clamp( UpgrLevel < MaxR ? UpgrLevel + 1 : UpgrLevel, 0, WeaponUpgradeHelper.MaxUpgradeLevel) ;
        WeaponInfo curRInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, curR);
        WeaponInfo maxRInfo = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, MaxR);
        // Old sliders are cleared before new ones are created, so repeated SetInfo calls do not
        // stack rows.
        CleanUpSliders();

        int nextOffset = 0;
        SliderControl empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);

        empl.SetInfo("Damage", curInfo.Damage, curRInfo.Damage, maxRInfo.Damage, true);
        nextOffset++;

        empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);
        empl.SetInfo("Mag", curInfo.Ammo, curRInfo.Ammo, maxRInfo.Ammo, true);
        nextOffset++;

        empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);
        // Shooting rate, reload time and scatter are inverted, so smaller raw values give larger
        // slider values. Scatter is also multiplied by 10, so 2 degrees shows as 5.
        empl.SetInfo("ShotRate", 1f / curInfo.ShootingRate, 1f / curRInfo.ShootingRate, 1f / maxRInfo.ShootingRate, false);
        nextOffset++;

        empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);
        empl.SetInfo("ReloadTime", 1f / curInfo.ReloadTime, 1f / curRInfo.ReloadTime, 1f / maxRInfo.ReloadTime, false);
        nextOffset++;

        empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);
        empl.SetInfo("Scatter", 1f / curInfo.ScatterAngleDeg * 10, 1f / curRInfo.ScatterAngleDeg * 10, 1f / maxRInfo.ScatterAngleDeg * 10, false);
        nextOffset++;

        empl = UnityBehaviour.InstantiateAttach<SliderControl>(SlidersTrans, SliderControlPrefab, Vector3.zero, Quaternion.identity, SlidersOffset * nextOffset);
        empl.SetInfo("InstTime", curInfo.InstallTime, curRInfo.InstallTime, maxRInfo.InstallTime, false);
        nextOffset++;
    }


    /// <summary>
    /// Each call to SetSliders clears all existing sliders. Object.Destroy is deferred to the end
    /// of the frame, so the index loop sees every child.
    /// </summary>
    void CleanUpSliders()
    {
        for (int i = 0; i < SlidersTrans.childCount; i++)
        {
            UnityEngine.Object.Destroy(SlidersTrans.GetChild(i).gameObject);
        }
    }
}
