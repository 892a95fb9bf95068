/*
 * Maps a slider to low or high model quality and updates the localized label key; the slider is
 * reloaded from LodSettings.SliderValue on Awake and on each enable.
 */
using UnityEngine;
 
 [AddComponentMenu("GuiBehaviour/Debug/SliderLodSettings")]
 public class SliderLodSettings : UnityBehaviour
 {
	public UILocalize CurrentRenderingName;
	private UISlider slider;
 
	private void Awake()
	{
	    slider = this.gameObject.GetComponent<UISlider>();
	    slider.sliderValue = LodSettings.SliderValue;
	}
 
	private void OnEnable()
	{
		slider.sliderValue = LodSettings.SliderValue;
	}
 
	private void OnSliderChange()
	{
		// Any value below 1 counts as Low.
		if(slider.sliderValue < 1f)
			LodSettings.CurrentModelQuality = ModelQuality.Low;
		else
			LodSettings.CurrentModelQuality = ModelQuality.High;

		CurrentRenderingName.key = LodSettings.LocalizeKey;
	}
 }
