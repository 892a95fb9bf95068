/*
 * Resets the settings controls to defaults. Both axis sliders and difficulty go to the midpoint
 * 0.5, and music and effects go to full 1. Both inversions and the accelerometer are unchecked,
 * and the assistant is checked.
 */
using UnityEngine;

public class ButtonSetDefaultSettings : UnityBehaviour {
	
	public UISlider XSlider;
	public UISlider YSlider;
	
	public UISlider Difficulty;
	
	public UISlider Music;
	public UISlider Effects;
	
	public CheckBox InvertX;
	public CheckBox InvertY;	
	
	public CheckBox ShowAssistant;
	
	public CheckBox Accelerometer;
	
	
	public void OnClick()
	{		
		XSlider.sliderValue = 0.5f;
		YSlider.sliderValue = 0.5f;
		Difficulty.sliderValue = 0.5f;
		
		Music.sliderValue = 1f;		
		Effects.sliderValue = 1f;		
		
		InvertX.Check(false);
		InvertY.Check(false);		
		
		ShowAssistant.Check(true);
		
		Accelerometer.Check(false);
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
