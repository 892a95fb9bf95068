/*
 * Shows one weapon or shield stat as a row. The row has a localized name, an optional value and an
 * icon picked by stat key. It also has two bars, one for the current value and one for the next
 * value, both scaled against the background width captured in Awake.
 */
using UnityEngine;

[AddComponentMenu("Gui/Controls/Slider control")]
public class SliderControl : UnityBehaviour
{
    public UILabel SliderName;
    public UILabel SliderValue;

    public UISprite Icon;
    public Transform BgTrans;
    public Transform Fg2Trans;
    public Transform FgTrans;
    float maxValueScaleX;

    public void Awake()
    {
        // SetInfo depends on this width, so Awake must run before it.
        maxValueScaleX = BgTrans.localScale.x;
    }

    public void SetInfo(string localizeKey, float value, float nextValue, float maxValue, bool showValue = false)
    {
        // Each bar's x scale is the background width times the value's share of the maximum,
        // clamped to 0..1, plus 0.1. With width 200, value 30 and max 120 this gives 50.1, and a
        // value of zero still gives 0.1.
        FgTrans.localScale = new Vector3(maxValueScaleX * Mathf.Clamp01(value / maxValue) + 0.1f, FgTrans.localScale.y, FgTrans.localScale.z);
        Fg2Trans.localScale = new Vector3(maxValueScaleX * Mathf.Clamp01(nextValue / maxValue) + 0.1f, Fg2Trans.localScale.y, Fg2Trans.localScale.z);
        SliderName.text = Localization.Get(localizeKey);
        // Shows up to two decimals with trailing zeros dropped, so 3 shows as "3" and 1.25 as
        // "1.25".
        SliderValue.text = showValue ? string.Format("{0:0.##}", value) : string.Empty;
        // A key that is not listed leaves the icon sprite unchanged.
        switch (localizeKey)
        {
            case "Damage":
                Icon.spriteName = "icon_damage";
                break;
            case "Mag":
                Icon.spriteName = "icon_ammunition";
                break;
            case "ShotRate":
                Icon.spriteName = "icon_rate";
                break;
            case "ReloadTime":
                Icon.spriteName = "icon_reload";
                break;
            case "Scatter":
                Icon.spriteName = "icon_accuracy";
                break;
            case "InstTime":
                Icon.spriteName = "icon_installation";
                break;
            case "ShieldHP":
                Icon.spriteName = "icon_shield_energy";
                break;
            case "ShieldRechTimeot":
                Icon.spriteName = "icon_shield_time";
                break;
            case "ShieldRechSpeed":
                Icon.spriteName = "icon_shield_speed";
                break;
            case "ShieldCost":
                Icon.spriteName = "icon_shield_cost";
                break;
        }
    }
}
