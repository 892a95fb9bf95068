/*
 * Switches global fog to this camera's enableFog just before it renders and restores the previous
 * setting right after, so other cameras keep their own.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFogEnabler : UnityBehaviour
{
    public bool enableFog = true;
    private bool previousFogState;

    private void OnPreRender()
    {
        previousFogState = RenderSettings.fog;
        RenderSettings.fog = enableFog;
    }

    private void OnPostRender()
    {
        RenderSettings.fog = previousFogState;
    }
}
