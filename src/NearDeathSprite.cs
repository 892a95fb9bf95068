/*
 * Pulses a texture's alpha between 0 and 0.7 at one unit per second and hides itself once the
 * selected turret's HitPoints01 rises above 0.2.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/GamePlay/NearDeathSprite")]
public class NearDeathSprite : UnityBehaviour
{
    public UITexture texture;
    public Color color;

    private int sign = -1;

    // Update is called once per frame
    void Update()
    {
        // Alpha can pass a bound by one frame's delta before the sign flips.
        color.a += sign * Time.deltaTime;
        if (color.a > 0.7)
        {
            sign = -1;
        }
        else if (color.a < 0)
        {
            sign = 1;
        }
        texture.color = color;

        if (TurretHelper.SelectedTurret.ThisObjectiveObject.HitPoints01 > 0.2f)
        {
            UnityBehaviour.Active(Transform, false, true);
        }
    }
}
