/*
 * Holds the selected model quality in a static field and derives from it a slider value, a
 * localization key and a maximum LOD value.
 */
using UnityEngine;

public class LodSettings
{
    private static ModelQuality currentModelQuality = ModelQuality.High;
    public static ModelQuality CurrentModelQuality
    {
        get
        {
            return currentModelQuality;
        }
        set
        {
            currentModelQuality = value;
        }
    }

    public static float SliderValue
    {
        get
        {
            // Low and None both map to 0, so the slider distinguishes only Low and High.
            switch (CurrentModelQuality)
            {
                case ModelQuality.None:
                    return 0;
                case ModelQuality.Low:
                    return 0;
                case ModelQuality.High:
                    return 1;
                default:
                    return 0;
            }
        }
    }

    public static string LocalizeKey
    {
        get
        {
            // None and any other unlisted value give an empty key.
            switch (CurrentModelQuality)
            {
                case ModelQuality.Low:
                    return "LowModelQuality";
                case ModelQuality.High:
                    return "HighModelQuality";
                default:
                    return string.Empty;
            }
        }
    }

    public static int MaxLodValue
    {
        get
        {
            // Low yields 1, and High or anything else 0, so only Low raises the value.
            switch (CurrentModelQuality)
            {
                case ModelQuality.Low:
                    return 1;
                case ModelQuality.High:
                    return 0;
                default:
                    return 0;
            }
        }
    }
}
