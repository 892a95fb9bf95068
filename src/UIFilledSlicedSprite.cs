/*
 * Adds no members to UISprite; the attribute makes it also run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI extends/Sprite (Filled-Sliced)")]
public class UIFilledSlicedSprite : UISprite
{

}
