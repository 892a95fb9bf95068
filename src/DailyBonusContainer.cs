/*
 * Fills the two reward slots of the daily bonus panel from DailyBonus. The choice depends on the
 * current day and on whether a modifier effect is set.
 */
using UnityEngine;

public class DailyBonusContainer : ContainerElementBase
{
    public static Color DoneColor = new Color(178f / 255f, 221f / 255f, 126f / 255f);

    public UILabel FirstBonusLabel;
    public UILabel SecondBonusLabel;

    public UISprite FirstBonusIcon;
    public UISprite SecondBonusIcon;

    public override void Init()
    {
        var dDays = DailyBonus.Days;
        // On day 5 with an effect set, the slots show that modifier and a turret support. Every
        // other case shows a mine and a coin amount.
        if (dDays == 5 && DailyBonus.Effect != ModifierEffect.none)
        {
            FirstBonusIcon.spriteName = ModifiersHelper.GetModifierSpriteName(DailyBonus.Effect);
            FirstBonusLabel.text = Localization.Get(Modifier.GetModifierName(DailyBonus.Effect) + "_name");
            SecondBonusIcon.spriteName = AircraftSupportWeaponType.TurretSupport.ToString();
            SecondBonusLabel.text = Localization.Get(AircraftSupportWeaponType.TurretSupport.ToString());
        }
        else
        {
            FirstBonusIcon.spriteName = AircraftSupportWeaponType.Mine.ToString();
            FirstBonusLabel.text = Localization.Get(AircraftSupportWeaponType.Mine.ToString());
            SecondBonusIcon.spriteName = "shop_coins";
            // BonusSL is indexed by day minus one, so day 1 reads element 0. Days must therefore
            // be at least 1 on this path.
            SecondBonusLabel.text = DailyBonus.BonusSL[dDays - 1] + " SL";
        }
    }
}
