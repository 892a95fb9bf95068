/*
 * Starts the slider at the stored music or effect volume, then copies its value back to
 * AudioManager every frame, so no change callback is needed.
 */
using UnityEngine;


[AddComponentMenu("GuiBehaviour/Debug/SliderVolume")]
public class SliderVolume : UnityBehaviour
{
	public VolumeOf Vol;
	
	private UISlider slider;

	private void Start()
	{
		slider = this.gameObject.GetComponent<UISlider>();
		if(Vol == VolumeOf.Music)
			slider.sliderValue = AudioManager.MusicVolume;
		else
			slider.sliderValue = AudioManager.EffectVolume;
			
	}
	
 	private void Update()
	{
		if(Vol == VolumeOf.Music)
			AudioManager.MusicVolume = slider.sliderValue;
		else
			AudioManager.EffectVolume = slider.sliderValue;
	}
}
