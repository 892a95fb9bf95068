/*
 * Maps a slider to one of three difficulty modes and shows the localized mode name in the mode
 * colour; Awake loads the slider position from Difficulty.SliderValue.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/SliderDifficulty")]
public class SliderDifficulty : UnityBehaviour
{
    public UILocalize DifficultyName;

    public UILabel DifficultyNameLabel;

    private UISlider slider;

    private void Awake()
    {
        slider = this.gameObject.GetComponent<UISlider>();
        slider.sliderValue = Difficulty.SliderValue;
    }

    public void OnSliderChange()
    {
        // Values below 0.5 give Dumbass, values from 0.5 up to but not including 1 give Schoolboy,
        // and only exactly 1 gives Realman.
        if (slider.sliderValue < 0.5f)
            Difficulty.CurrentMode = DifficultyMode.Dumbass;
        else if (slider.sliderValue < 1f)
            Difficulty.CurrentMode = DifficultyMode.Schoolboy;
        else
            Difficulty.CurrentMode = DifficultyMode.Realman;

        if (DifficultyNameLabel != null)
        {
            DifficultyNameLabel.text = Localization.Get(Difficulty.CurrentMode.ToString());
            DifficultyNameLabel.color = Difficulty.ModeColor;
        }

    }
}
