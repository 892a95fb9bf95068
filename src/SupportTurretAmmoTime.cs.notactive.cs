/*
 * Holds the fill and background sprites for a display; it has no behaviour of its own.
 */
using UnityEngine;

public class SupportTurretAmmoTime : UnityBehaviour
{
    public UIFilledSprite fg;
    public UISlicedSprite bg;
}
