/*
 * Each frame places the arrow at y = (MaxValue - MinValue) * fill - MaxValue, so a fill from 0 to
 * 1 moves it from -MaxValue to -MinValue.
 */
using UnityEngine;

public class UpgradeArrow : UnityBehaviour {

    public float MinValue;
    public float MaxValue;
    public UISprite FilledSprite;
    public float XOffset = -20f;

    private void Start()
    {
    }

    private void Update()
    {
        base.gameObject.transform.localPosition = new Vector3(XOffset, (MaxValue - MinValue) * FilledSprite.fillAmount - MaxValue, 0);
    }
}
