/*
 * Tracks one shared charge timer that grows each frame up to maxChargeTime and turns the stored
 * charge into a damage multiplier based on weapon class. Update must run every frame to build up
 * charge, Shooted resets it once a shot comes after at least one step, and GetDamageMultiplier
 * reads it. All charge state is static and shared, while each instance only holds an owned level
 * that is written and read as a single XML element. Show switches the aim indicator on or off, and
 * ByuBooster handles buying the booster.
 */
using System.Text;
using System.Xml;
using UnityEngine;

public class KinematicBooster
{
    #region  KinematicBoosterItem Region constants

    public static readonly string TagKinematicBooster = "kbooster";
    static readonly string KinematicBoosterupgradeLvlAtt = "kblu";

    #endregion

    #region   Private fields

    static KinematicBooster instance;
    private int lvl;

    /// <summary>
    /// GetMaxLvl returns this value.
    /// </summary>
    static int maxLevel = 1;
    static float chargeTime;
    /// <summary>
    /// Caps chargeTime and is divided up to give the per-weapon step sizes and ChargeTime01.
    /// </summary>
    static float maxChargeTime = 1f;

    #endregion

    public KinematicBooster(int level)
	{
        this.lvl = level;
	}

    public static float ChargeTime01
    {
        get
        {
            // Normally in 0..1, for example 0.25 s of charge gives 0.25. In the frame where Update
            // crosses the cap it can go slightly above 1 until the next Update clamps it.
            return chargeTime / maxChargeTime;
        }
    }

    public static float GetDamageMultiplier(PlayersWeapons forWeapon)
    {
        float step = GetWeaponStep(forWeapon);

        // With an RPK step of 0.1, a charge of 0.35 gives charged 3 and a result of 4. One full
        // step gives 1, so the bonus jumps from 1 straight to 3. A Howitzer at full charge gives
        // 1/0.5 = 2 steps, so the result is 3.
        int charged = (int)(chargeTime / step);

        return charged > 1 ? charged + 1 : 1;
    }

    

    /// <summary>
    /// Splits a full charge into ten, five or two steps. Unlisted weapons get float.MaxValue, so
    /// they never reach a step: their multiplier stays 1 and Shooted never resets the charge.
    /// </summary>
    public static float GetWeaponStep(PlayersWeapons forWeapon)
    {
        switch (forWeapon)
        {
            case PlayersWeapons.RPK:
            case PlayersWeapons.M2:
            case PlayersWeapons.Minigun:
            case PlayersWeapons.IWS2000:
                return  maxChargeTime / 10f;
            case PlayersWeapons.GAU8:
            case PlayersWeapons.PTGun:
            case PlayersWeapons.PlasmaGun:
                return maxChargeTime / 5f;
            case PlayersWeapons.Howitzer:
                return maxChargeTime / 2f;
        }
        return float.MaxValue;
    }

    public static void Update()
    {
        // Adds the frame delta while below the cap. The add can overshoot, and the next call
        // clamps the value back to the cap.
        if (chargeTime < maxChargeTime)
        {
            chargeTime += Time.deltaTime;
        }
        else
        {
            chargeTime = maxChargeTime;
        }
    }

    public static void Shooted(PlayersWeapons shooted)
    {
        float step = GetWeaponStep(shooted);
        // The test is strictly greater than one step, so a shot fired before a full step keeps the
        // charge already built up.
        if (chargeTime > step)
        {
            chargeTime = 0f;
        }
    }

    public static void Show()
    {
        // The aim is shown only outside the tunnel, outside campaign, when the profile owns the
        // booster and a turret with a weapon is selected. Every other case hides it.
        if (!Tonnel.IsInTonnel && !MissionManager.IsCampaign && Profile.Current != null && Profile.Current.HasKinematicBooster() && TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null)
        {
            switch (TurretHelper.SelectedTurret.CurrentWeapon.WeaponType)
            {
                case PlayersWeapons.RPK:
                case PlayersWeapons.M2:
                case PlayersWeapons.Minigun:
                case PlayersWeapons.GAU8:
                case PlayersWeapons.PTGun:
                case PlayersWeapons.Howitzer:
                case PlayersWeapons.IWS2000:
                case PlayersWeapons.PlasmaGun:
                    KinematicBoosterAim.Show();
                    break;
                default:
                    KinematicBoosterAim.Hide();
                    break;
            }
        }
        else
        {
            KinematicBoosterAim.Hide();
        }
    }

    #region   Static methods

    public static int GetMaxLvl()
    {
        return maxLevel;
    }

    public static string GetLocalizeKey()
    {
        return "kinematic_booster";
    }

    public static void ByuBooster()
    {
        int needMoney = PriceManager.GetNextUpgradeKinBoosterCost(1);
        Profile p = Profile.Current;

        // Having exactly the price is enough. On success the booster is added before the money is
        // taken and the clicked grid element is marked as bought.
        if (p.Money - needMoney >=0)
        {
            p.AddKinematicBooster(1);
            p.SubMoney(needMoney);
            if (TabGridContainer.clickedTabGridElement != null)
            {
                TabGridContainer.clickedTabGridElement.SetAsBought();
            }
        }
        else
        {
            // Clears history, opens the main menu, then sets the money tab before the shop opens,
            // so the shop appears on that tab with the main menu behind it.
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen(GUIScreen.MainMenuScreen, true);
            TabContainerShop.ActiveTab = TabElementType.money;
            GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
        }
    }

    #endregion

    #region   BoosterItem Serialization

    public string Serialize()
    {
        StringBuilder sb = new StringBuilder();

        // Produces a self-closing element such as <kbooster kblu="1"/>.
        sb.AppendFormat("<{0} {1}=\"{2}\"/>", TagKinematicBooster, KinematicBoosterupgradeLvlAtt,lvl);

        return sb.ToString();
    }

    public static KinematicBooster Deserialize(XmlElement kBoosterNode)
    {
        if (kBoosterNode != null)
        {
            int lvl = 0;
            // A parse failure is only logged, and the booster is still built with level 0. Only a
            // null node returns null.
            if (!int.TryParse(kBoosterNode.GetAttribute(KinematicBoosterupgradeLvlAtt), out lvl))
            {
                Debug.LogError("Error: can't parse Kinematic Booster Upgrade Lvl Attribute");
            }

            return new KinematicBooster(lvl);
        }

        return null;
    }

    #endregion
}
