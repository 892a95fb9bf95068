/*
 * An anti-aliasing slider that shows the stored setting, is greyed out and can't be used in any
 * scene other than index 0, and turns slider changes into a mode and a localized name.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/SliderAASettings")]
public class SliderAASettings : UnityBehaviour
{
    public UILocalize CurrentRenderingName;

    public UILabel header;
    public UISprite bg;
    public UISprite thumb;


    private UISlider slider;

    private bool inGame = false;

    private Color availableColor = new Color(104.0f / 255.0f, 192.0f / 255.0f, 225.0f / 255.0f, 255.0f / 255.0f);

    private void Awake()
    {
        slider = gameObject.GetComponent<UISlider>();
        slider.sliderValue = AntiAliasingSettings.SliderValue;
    }

    void OnEnable()
    {
        // Scene index 0 counts as the menu; any other loaded scene is treated as in game.
        inGame = !(Application.loadedLevel == 0);

        slider.sliderValue = AntiAliasingSettings.SliderValue;
        Color HeaderAndBgColor = (inGame == false) ? availableColor : Color.gray;
        slider.collider.enabled = !inGame;
        thumb.cachedTransform.collider.enabled = !inGame;
        header.color = HeaderAndBgColor;
        bg.color = HeaderAndBgColor;
        thumb.color = (inGame == false) ? Color.white : Color.gray;
    }
    

    void OnSliderChange()
    {
        // Below 0.5 is off, 0.5 up to just under 1 is x2, and exactly 1 is x4; for example, 0.7
        // gives x2.
        if (slider.sliderValue < 0.5f) 
        {
            AntiAliasingSettings.CurrentAntialiasingMode = AAMode.None;
        }
        else
            if(slider.sliderValue < 1.0f)
            {
                AntiAliasingSettings.CurrentAntialiasingMode = AAMode.x2;
            }
            else
            {
                AntiAliasingSettings.CurrentAntialiasingMode = AAMode.x4;
            }

        // The name label follows the mode that was just set.
        CurrentRenderingName.key = AntiAliasingSettings.LocalizeKey;

    }
}
