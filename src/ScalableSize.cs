/*
 * Resizes a sprite every frame so its width keeps the TargetWidth share of a 2048-wide reference
 * screen, while the height stays at TargetHeight.
 */
using UnityEngine;

public class ScalableSize : UnityBehaviour 
{
    public UISprite Target;
    public float ManualWidth = 2048.0f;
    public float TargetWidth = 100.0f;
    public float TargetHeight = 107.0f;

    // Use this for initialization
    void Start()
    {
	if (Target == null) Target = this.GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {
	if (Target != null)
	{
	    // For example, TargetWidth 100 on a 1024-wide screen gives 50.
	    var ww = TargetWidth / ManualWidth * Screen.width;
	    Debug.Log(Screen.width + "  " + Screen.height);
	    Target.width = (int)ww;
	    Target.height = (int)TargetHeight;
	}
    }
}
