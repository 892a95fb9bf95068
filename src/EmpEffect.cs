/*
 * Shows a full-screen tinted copy of the current screen that darkens over time. Init and Show
 * reset the timer and colour state, which Update then animates every frame. Both activate the
 * object, size it, and pass the effect duration to the deactivation call.
 */
using UnityEngine;

[AddComponentMenu("Gui/Effects/EMP")]
public class EmpEffect : UnityBehaviour
{
    public UITexture uiTexture;
	public Material empTexMaterial;

    
    public float duration = 10.0f;
    public Color efcol = Color.white;
	private Color initial = Color.white;
    private float time = 0;
	
	private float alpha1 = 1;
	private int alphaSign = 1;
	
	private static Texture2D blackTexture;
	
	public void Init()
	{
		ScreenShot.Take(Quality.Full);
		uiTexture.mainTexture = ScreenShot.TakenScreen;
		UnityBehaviour.Active(Transform, true, true);
		// Scales the width to a 1536-unit-tall reference at the screen's aspect ratio: a 1920x1080
		// screen gives x ≈ 2730.7 and y = 1536.
		Transform.localScale = new Vector3(Screen.width * 1536 / (float)Screen.height, Screen.height * 1536 / (float)Screen.height, 1f);
		time = 0f;
		duration = 10.0f;
		initial = Color.white;
		alpha1 = 1.0f;
		alphaSign = -1;
		UnityBehaviour.Active(Transform, false, duration, true);
	}
	
	public void Show(float duration, Color color, float alpha1, int alphaSign, bool inOut)
	{
		if(blackTexture == null)
		{
			blackTexture = new Texture2D(1,1);
			blackTexture.SetPixels32(new Color32[]{new Color32(0,0,0,0)});
			blackTexture.Apply();
		}
		UnityBehaviour.Active(Transform, true, true);
		Transform.localScale = new Vector3(Screen.width * 1536 / (float)Screen.height, Screen.height * 1536 / (float)Screen.height, 1f);
		time = 0f;
		this.duration = duration;
		initial = color;
		this.alpha1 = alpha1;
		this.alphaSign = alphaSign;
		// With inOut set, twice the duration is passed, so 3 becomes 6.
		UnityBehaviour.Active(Transform, false, duration * (inOut ? 2:1), true);
	}
	
	public void Hide()
	{
		UnityBehaviour.CancelActivate(Transform);
		UnityBehaviour.Active(Transform, false, true);
	}
 	
    void Update()
    {
        time += Time.deltaTime;

		// Each channel drops by time/duration and is clamped to 0..1; from white with duration 10,
		// every channel reaches 0.5 at 5 seconds.
		efcol.r = Mathf.Clamp01(initial.r - time/duration);
		efcol.g = Mathf.Clamp01(initial.g - time/duration);
		efcol.b = Mathf.Clamp01(initial.b - time/duration);

        efcol.a = alpha1 + time / duration * alphaSign;
		
		// Reachable only while alphaSign is positive: with alpha1 0, sign 1 and duration 2, alpha
		// reaches 1 at 2 seconds. Then alpha1 becomes 1, the sign flips and time restarts at 0.1,
		// which gives alpha 0.95.
		if(efcol.a >= alpha1 + 1)
		{
			alpha1++;
			alphaSign = -1;
			time = 0.1f;
		}
        uiTexture.color = efcol;
    }
}
