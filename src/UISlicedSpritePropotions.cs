/*
 * Rescales the object's local x and y once in Start and again on the first Update after
 * SaveProportions is set, then clears the flag so later frames leave the scale alone. Awake
 * records the starting local scale, which only the constant mode reads. The byMax and byMin modes
 * divide each local axis by its world scale relative to the larger or smaller world axis.
 */
using UnityEngine;

[AddComponentMenu("NGUI extends/UISlicedSpritePropotions")]
public class UISlicedSpritePropotions : UnityBehaviour 
{
    public enum ProportionsSaveType
    {
        byMin,
        byMax,
        constant
    }

    public bool SaveProportions = true;
    public ProportionsSaveType SaveType = ProportionsSaveType.byMax;

    Vector3 AwakerProportions = Vector3.one;
    float AwakerProportionsFactor = 1f;
    
    void Awake ()
    {
        AwakerProportions = Transform.localScale;
        AwakerProportionsFactor = AwakerProportions.x / AwakerProportions.y;
    }

    void Start()
    {
        MakeFit();        
    }
    
    void Update() 
    {
        if (SaveProportions)
        {
            MakeFit();
            // Clearing the flag limits fitting to one pass each time the flag is set true.
            SaveProportions = false;
        }
    }
    
    void MakeFit() 
    {
        Vector2 ScaleParent = new Vector2(Transform.lossyScale.x, Transform.lossyScale.y);
                
        switch (SaveType)
        {
            case ProportionsSaveType.byMax:
            {
                // With lossy scale (2,1), Max is 2, so x is divided by 1 and local y doubles.
                float Max = Mathf.Max(ScaleParent.x,ScaleParent.y);
                Transform.localScale = new Vector3(Transform.localScale.x / (ScaleParent.x / Max) , Transform.localScale.y / (ScaleParent.y  / Max), Transform.localScale.z);
                break;
            }
            
            case ProportionsSaveType.byMin:
            {
                // With lossy scale (2,1), Min is 1, so local x halves and y is unchanged.
                float Min = Mathf.Min(ScaleParent.x,ScaleParent.y);
                Transform.localScale = new Vector3(Transform.localScale.x / (ScaleParent.x / Min) , Transform.localScale.y / (ScaleParent.y  / Min), Transform.localScale.z);
                break;
            }
            
            case ProportionsSaveType.constant:
            {
                Vector3 tmpVec = Transform.localScale;
                tmpVec.x *= (AwakerProportions.y / tmpVec.y) * Transform.lossyScale.x;
                // This reads the x value that the previous line has already rescaled.
                tmpVec.y *= (AwakerProportions.x / tmpVec.x) * Transform.lossyScale.y;
                
                Transform.localScale = tmpVec;
                break;
            }
        }
    }
}
