/*
 * Maps the single static CurrentMode to per-mode tuning values: a damage multiplier, a second
 * multiplier, a slider position and a display color. Every property reads CurrentMode on each
 * access, so changing the mode takes effect at once with no refresh call. DamageMultiplier and
 * Multiplier move in opposite directions: Dumbass gives 2 and 0.25, and Manwithnolife gives 0.5
 * and 2. A mode the switches do not list falls back to the Realman values.
 */
using UnityEngine;

class Difficulty
{
    /// <summary>
    /// Starts on Schoolboy, so until something changes it DamageMultiplier reads 1.5 and Multiplier
    /// reads 0.5.
    /// </summary>
    public static DifficultyMode CurrentMode = DifficultyMode.Schoolboy;

    public static float DamageMultiplier
    {
        get
        {
            switch (CurrentMode)
            {
                case DifficultyMode.Dumbass:
                    return 2f;
                case DifficultyMode.Schoolboy:
                    return 1.5f;
                case DifficultyMode.Realman:
                    return 1f;
                case DifficultyMode.Manwithnolife:
                    return 0.5f;
                default:
                    return 1f;
            }
        }
    }

    public static float Multiplier
    {
        get
        {
            switch (CurrentMode)
            {
                case DifficultyMode.Dumbass:
                    return 0.25f;
                case DifficultyMode.Schoolboy:
                    return 0.5f;
                case DifficultyMode.Realman:
                    return 1f;
                case DifficultyMode.Manwithnolife:
                    return 2f;
                default:
                    return 1f;
            }
        }
    }

    /// <summary>
    /// Realman and Manwithnolife both map to 1, so this value alone cannot tell those two modes
    /// apart.
    /// </summary>
    public static float SliderValue
    {
        get
        {
            switch (CurrentMode)
            {
                case DifficultyMode.Dumbass:
                    return 0f;
                case DifficultyMode.Schoolboy:
                    return 0.5f;
                case DifficultyMode.Realman:
                    return 1f;
                case DifficultyMode.Manwithnolife:
                    return 1f;
                default:
                    return 1f;
            }
        }
    }

    public static Color ModeColor
    {
        get
        {
            switch (CurrentMode)
            {
                case DifficultyMode.Dumbass:
                    return new Color(1f, 1f, 1f);
                case DifficultyMode.Schoolboy:
                    return new Color(0.1f, 1f, 0.1f);
                case DifficultyMode.Realman:
                    // Byte components are divided by 255 to fit the 0..1 range of Color, and the
                    // default case reuses the same color.
                    return new Color(103 / 255f, 193 / 255f, 226 / 255f);
                case DifficultyMode.Manwithnolife:
                    return new Color(1f, 0f,0f);
                default:
                    return new Color(103 / 255f, 193 / 255f, 226 / 255f);
            }
        }
    }
}
