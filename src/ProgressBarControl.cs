/*
 * Sets a bar's value text, an optional "/ max" text and the fill fraction, and resets both sprites
 * to full width and a fixed height.
 */
using UnityEngine;

public class ProgressBarControl : UnityBehaviour {
	
	public UILabel Value;
	public UILabel MaxValue;
	public UISprite ValueSprite;
	public UISprite MaxValueSprite;
	
	const float spriteHeight = 24;
	public float SpriteMaxWidth = 604;
	
	public void SetData(int value, int maxValue = 0)
	{
		float fillAmount = 0;
		MaxValue.text = string.Empty;

		// A maxValue of 0 means there is no maximum, so the bar is full and only the value shows.
		// Otherwise 30 of 120 gives a fill of 0.25; the ratio is not clamped.
		if (maxValue == 0)
		{
			Value.text = value.ToString();
			fillAmount = 1;
		}
		else
		{
			Value.text = value.ToString();
			MaxValue.text = "/ " + maxValue;
			fillAmount = (float)value / (float)maxValue;
		}
		
		ValueSprite.width = MaxValueSprite.width = (int)SpriteMaxWidth;
		ValueSprite.height = MaxValueSprite.height = (int)spriteHeight;
		
		// Places the max label just after the value label with an 8-unit gap, scaled to world
		// space by the label's scale.
		MaxValue.transform.position = new Vector3(Value.transform.position.x + (Value.width + 8) * Value.transform.lossyScale.x,
			Value.transform.position.y,
			Value.transform.position.z);
		ValueSprite.fillAmount = fillAmount;
	}
}
