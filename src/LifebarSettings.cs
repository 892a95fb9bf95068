/*
 * Holds the chosen life bar display mode, pushes it to GuiManager whenever it is assigned, and
 * derives a slider position and a localization key from it.
 */
using UnityEngine;

public class LifebarSettings
{
    /// <summary>
    /// The initializer does not run the setter, so GuiManager is not told about this starting mode
    /// until something assigns the property.
    /// </summary>
    private static LifeBarRenderingType currentLifeBarsRendering = LifeBarRenderingType.Hitted;
    public static LifeBarRenderingType CurrentLifeBarsRendering
    {
        get
        {
            return currentLifeBarsRendering;
        }
        set
        {
            // The effects below run on every assignment, even when the value is unchanged.
            currentLifeBarsRendering = value;
            switch (currentLifeBarsRendering)
            {
                case LifeBarRenderingType.None:
                    // None only turns the bars off and leaves LifeBarCameraEnabled as it was;
                    // every other mode, including unknown ones, turns both on.
                    GuiManager.SetActiveLifeBars(false);
                    break;
                case LifeBarRenderingType.Hitted:
                    GuiManager.SetActiveLifeBars(true);
                    GuiManager.LifeBarCameraEnabled = true;
                    break;
                case LifeBarRenderingType.All:
                    GuiManager.SetActiveLifeBars(true);
                    GuiManager.LifeBarCameraEnabled = true;
                    break;
                default:
                    GuiManager.SetActiveLifeBars(true);
                    GuiManager.LifeBarCameraEnabled = true;
                    break;
            }
        }
    }


    public static float SliderValue
    {
        get
        {
            // None maps to 0, Hitted to 0.5, and All or anything else to 1, giving three slider
            // stops.
            switch (CurrentLifeBarsRendering)
            {
                case LifeBarRenderingType.None:
                    return 0;
                case LifeBarRenderingType.Hitted:
                    return 0.5f;
                case LifeBarRenderingType.All:
                    return 1;
                default:
                    return 1f;
            }
        }
    }

    public static string LocalizeKey
    {
        get
        {
            // Unknown modes fall back to the key used for All.
            switch (CurrentLifeBarsRendering)
            {
                case LifeBarRenderingType.None:
                    return "NoLifeBar";
                case LifeBarRenderingType.Hitted:
                    return "OnlyDamagedLifeBar";
                case LifeBarRenderingType.All:
                    return "AlLifeBar";
                default:
                    return "AlLifeBar";
            }
        }
    }
}
