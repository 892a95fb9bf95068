/*
 * Holds the selected anti-aliasing mode in one static field and derives from it a slider position,
 * a localization key and an integer form of the mode. Nothing here applies the mode to rendering;
 * callers read these properties and act on them.
 */
using UnityEngine;

public class AntiAliasingSettings
{
    private static AAMode currentAAmode = AAMode.None;
    public static AAMode CurrentAntialiasingMode
    {
        get
        {
            return currentAAmode;
        }
        set 
        {
            currentAAmode = value;
        }
    }

    /// <summary>
    /// Maps None to 0, x2 to 0.5 and x4 to 1, giving three evenly spaced slider stops; any other
    /// mode reads as 0.
    /// </summary>
    public static float SliderValue
    {
        get
        {
            switch (CurrentAntialiasingMode)
            {
                case AAMode.None:
                    return 0;
                case AAMode.x2:
                    return 0.5f;
                case AAMode.x4:
                    return 1f;
                default:
                    return 0;
            }
        }
    }

    public static string LocalizeKey
    {
        get
        {
            switch (CurrentAntialiasingMode)
            {
                case AAMode.None:
                    return "AA_none";
                case AAMode.x2:
                    return "AA_x2";
                case AAMode.x4:
                    return "AA_x4";
                default:
                    return "AA_none";
            }
        }
    }

    public static int AAValue
    {
        get
        {
            // Casts the enum straight to int, so the result depends on the numeric values declared
            // in AAMode.
            return (int)currentAAmode;
        }
    }
}
