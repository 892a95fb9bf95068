/*
 * Fills one shop grid cell in one of two modes: an upgradable item that shows its buy or upgrade
 * state and fill level, or a consumable priced in coins or real money. Each setup method stores
 * the owning TabGridContainer and an integer key, then writes localized text, cost and sprite
 * names into the assigned UI widgets. Clicks are passed back to that container, so a setup method
 * must run before the cell is clicked.
 */
using System;
using UnityEngine;

[AddComponentMenu("Gui/Element/Tab grid element")]
public class TabGridElement : ContainerElementBase
{
    public GameObject BuyParent;
    public UILabel BuyLabel;
    public UISlicedSprite BuyBackgroundSprite;
    public UILabel CostLabel;
    public UISlicedSprite CoinIcon;
    public UISlicedSprite Background;

    public UISprite ItemSprite;
    public UILabel LabelName;
    public UIFilledSprite UpgradeLevel;

    public GameObject UpgradeParent;

    /// <summary>
    /// Holds the iEnumValue from the last setup call, so a caller can read it back from the cell
    /// passed to ChildClicked.
    /// </summary>
    public int Enum2Int { get; private set; }

    /// <summary>
    /// Set by each setup method; SetAsBought changes the labels only while this is false, so
    /// upgradable cells keep their upgrade text.
    /// </summary>
    private bool isUpgradable;

    private TabGridContainer parent;

    public override void Init()
    {
    }

    public void SetAsBought()
    {
        if (isUpgradable == false)
        {
            CostLabel.text = "0";
            BuyLabel.text = Localization.Get("Buyed").ToUpper();
        }
    }

    public void SetInfoUpgradable(TabGridContainer parent, string keyName, bool bought, int cost, 
        float upgradeLevel, int iEnumValue)
    {
        // Builds the sprite name from the key, e.g. keyName "magnet" gives sprite "magnet_icon".
        SetInfoUpgradable(parent, keyName, keyName + "_icon", bought, cost, upgradeLevel, iEnumValue);
    }

    public void SetInfoUpgradable(TabGridContainer parent, string keyName, string spriteName,bool bought, int cost, 
        float upgradeLevel, int iEnumValue)
    {
        isUpgradable = true;
        this.parent = parent;
        Enum2Int = iEnumValue;
        LabelName.text = Localization.Get(keyName);
        if (bought)
        {
            BuyBackgroundSprite.spriteName = "button_settings_passive";
            if (UpgradeLevel != null)
            {
                UpgradeLevel.fillAmount = upgradeLevel;
            }
            // This is an exact comparison, so only a level of exactly 1 shows the full-upgrade
            // text and cost "0"; a level of 0.75 fills three quarters of the bar and shows the
            // upgrade price.
            if (upgradeLevel == 1f)
            {
                BuyLabel.text = Localization.Get("FullUpgrade");
                CostLabel.text = "0";
            }
            else
            {
                BuyLabel.text = Localization.Get("Upgrade");
                CostLabel.text = Assets.Scripts.Utils.MoneyHelper.GetFormattedMoneyString(cost);
            }
        }
        else
        {
            BuyLabel.text = Localization.Get("Buy");
            BuyBackgroundSprite.spriteName = "button_continue_passive";
            CostLabel.text = Assets.Scripts.Utils.MoneyHelper.GetFormattedMoneyString(cost);
            if (UpgradeParent != null)
            {
                // After Destroy, Unity's null check on this field is true, so later setup calls
                // skip it.
                GameObject.Destroy(UpgradeParent);
            }
        }
        ItemSprite.spriteName = spriteName;
    }

    public void SetInfoConsumable(TabGridContainer parent, string spriteName, string keyName, float cost, 
        int iEnumValue, bool real = false, bool discount = false)
    {
        isUpgradable = false;
        this.parent = parent;
        Enum2Int = iEnumValue;
        LabelName.text = Localization.Get(keyName);
        if (UpgradeParent != null)
        {
            GameObject.Destroy(UpgradeParent);
        }
        // A cost equal to int.MinValue makes the cell show cost "0" and the bought label instead
        // of a price.
        if (cost == -2147483648f)
        {
            CostLabel.text = "0";
            BuyLabel.text = Localization.Get("Buyed");
        }
        else
        {
            // Real-money prices get a dollar sign and two decimals, e.g. 1.5 becomes "$1.50". Coin
            // prices are converted with Parser.To<int>, which falls back to 0, and the coin icon
            // is shown only for these.
            CostLabel.text = real ?
                "$" + cost.ToString(".00") :
                Assets.Scripts.Utils.MoneyHelper.GetFormattedMoneyString(Parser.To<int>(cost, 0));

            CoinIcon.enabled = !real;
            BuyLabel.text = Localization.Get("Buy");
        }
        if (discount)
        {
            Background.spriteName = "btn_shopItemBack_Gold";
        }
        ItemSprite.spriteName = spriteName;
    }

    protected override void OnClick()
    {
        // Ignores the click that ends a drag, so scrolling the grid does not select a cell.
        if (!dragged)
            parent.ChildClicked(this);
    }

    private bool HasPanel()
    {
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        return panel != null;
    }
}
