/*
 * Maps a slider to a life bar rendering mode and updates the localized label key. Awake and every
 * OnEnable reload the slider from LifebarSettings.SliderValue, so it reflects the stored setting.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/SliderLifeBar")]
public class SliderLifeBar : UnityBehaviour
{
    public UILocalize CurrentRenderingName;
    private UISlider slider;

    private void Awake()
    {
        slider = this.gameObject.GetComponent<UISlider>();
        slider.sliderValue = LifebarSettings.SliderValue;
    }

    private void OnEnable()
    {
        slider.sliderValue = LifebarSettings.SliderValue;
    }

    private void OnSliderChange()
    {
        // Below 0.5 gives None, 0.5 to below 1 gives Hitted, and exactly 1 gives All.
        if (slider.sliderValue < 0.5f)
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.None;
        else if (slider.sliderValue < 1f)
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.Hitted;
        else
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.All;

        CurrentRenderingName.key = LifebarSettings.LocalizeKey;
    }
}
