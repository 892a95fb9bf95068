/*
 * Plays a short banner animation. Show sets both sprites, places the banner at the left screen
 * edge and activates it. Update slides it in, holds it, slides it back left and hides it after
 * three seconds, while the background alpha ramps up each second.
 */
using UnityEngine;

public class CooldownComplete : UnityBehaviour
{
	public UISprite Bg;
	public UISprite Fg;
	
	public Color EffectColor = Color.yellow;
	Vector3 translateDirection = Vector3.right;
	Vector3 currentTranslation = Vector3.zero;
	float currentSpeed = 10;
	float initialSpeed = 300;
	
	float elapsedTime = 0.0f;
	
	public void Show(string spriteName)
	{
		Bg.spriteName = Fg.spriteName = spriteName;
		
		Transform.localPosition = new Vector3(-Screen.width * 0.5f,0,0);
		
		currentSpeed = initialSpeed;
		elapsedTime = 0;
		translateDirection = Vector3.right;	
		
		Active(Transform, true, true);	
	}

	public void Update()
	{
		// The movement uses the direction and speed set on the previous frame, because the phase
		// checks run after it.
		currentTranslation = translateDirection * currentSpeed * Time.deltaTime;
		
		Transform.localPosition += currentTranslation;
		
		// Up to 0.5 s it moves right at 300 per second; from 0.5 s to 2 s the direction is zero,
		// so it stays put; after 2 s it moves left with rising speed, for example 150 per second
		// at 2.5 s.
		if (elapsedTime > 3)
		{
			Hide ();
		} else if (elapsedTime > 2)
		{
			translateDirection = Vector3.left;
			currentSpeed = initialSpeed * (elapsedTime - 2);
		}
		else if (elapsedTime > 0.5f)
		{
			translateDirection = Vector3.zero;
			currentSpeed = initialSpeed * (1f - elapsedTime * 2);
		}
		
		
		elapsedTime += Time.deltaTime;
		
		// Alpha is the fractional part of the elapsed time, so it climbs from 0 to 1 and restarts
		// each second.
		EffectColor.a = elapsedTime-Mathf.Floor(elapsedTime);
		
		Bg.color = EffectColor;
	}
	
	public void Hide()
	{
		Active(Transform, false, true);
	}
}
