/*
 * Binds the shared procedural radar texture to the material once at start and refreshes that
 * texture every frame.
 */
using UnityEngine;

public class Radar : UnityBehaviour
{
    public Material radarMaterial;
   
    private void Start()
    {
        radarMaterial.mainTexture = RadarProcTexture.Instance;
    }

    private void Update()
    {
        RadarProcTexture.UpdateTexture();
    }
}
