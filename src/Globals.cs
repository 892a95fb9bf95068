/*
 * Tolerance-based comparisons of floats, colors, vectors and quaternions. Each FloatInEqual helper
 * is true when two values differ by more than its threshold (0.1, 0.01 or 0.0001), and each
 * FloatEqual helper is true when they differ by less, so a difference exactly at the threshold
 * counts as neither. The compound checks call the InEqual helpers component by component and stop
 * at the first component that differs.
 */
using UnityEngine;

public class Globals
{
    /// <summary>
    /// True as soon as any of r, g, b or a differs by more than 0.01; false only when all four are
    /// within it.
    /// </summary>
    public static bool ColorsInEqual(Color a, Color b)
    {
        if (Globals.FloatInEqual001(a.r, b.r))
        {
            return true;
        }
        if (Globals.FloatInEqual001(a.g, b.g))
        {
            return true;
        }
        if (Globals.FloatInEqual001(a.b, b.b))
        {
            return true;
        }
        if (Globals.FloatInEqual001(a.a, b.a))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the inequality helper with the results reversed: false as soon as one component differs
    /// by more than 0.0001, true only when all three are within it, the exact opposite of
    /// Vector3InEqual for the same inputs.
    /// </summary>
    public static bool Vector3Equal(Vector3 x, Vector3 y)
    {
        if (Globals.FloatInEqual00001(x.x, y.x))
        {
            return false;
        }
        if (Globals.FloatInEqual00001(x.y, y.y))
        {
            return false;
        }
        if (Globals.FloatInEqual00001(x.z, y.z))
        {
            return false;
        }
        return true;
    }

    public static bool Vector3InEqual(Vector3 x, Vector3 y)
    {
        if (Globals.FloatInEqual00001(x.x, y.x))
        {
            return true;
        }
        if (Globals.FloatInEqual00001(x.y, y.y))
        {
            return true;
        }
        if (Globals.FloatInEqual00001(x.z, y.z))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as Vector3InEqual with the looser 0.01 tolerance, e.g. (0,0,0) and (0.005,0,0) count as
    /// equal here but unequal there.
    /// </summary>
    public static bool Vector3InEqualLowp(Vector3 x, Vector3 y)
    {
        if (Globals.FloatInEqual001(x.x, y.x))
        {
            return true;
        }
        if (Globals.FloatInEqual001(x.y, y.y))
        {
            return true;
        }
        if (Globals.FloatInEqual001(x.z, y.z))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the four raw components, so q and -q, which describe the same rotation, are
    /// reported unequal.
    /// </summary>
    public static bool QuaternionInEqual(Quaternion x, Quaternion y)
    {
        if (Globals.FloatInEqual00001(x.x, y.x))
        {
            return true;
        }
        if (Globals.FloatInEqual00001(x.y, y.y))
        {
            return true;
        }
        if (Globals.FloatInEqual00001(x.z, y.z))
        {
            return true;
        }
        if (Globals.FloatInEqual00001(x.w, y.w))
        {
            return true;
        }
        return false;
    }


    public static bool QuaternionInEqualLowp(Quaternion x, Quaternion y)
    {
        if (Globals.FloatInEqual001(x.x, y.x))
        {
            return true;
        }
        if (Globals.FloatInEqual001(x.y, y.y))
        {
            return true;
        }
        if (Globals.FloatInEqual001(x.z, y.z))
        {
            return true;
        }
        if (Globals.FloatInEqual001(x.w, y.w))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Loosest variant, allowing 0.1 per component.
    /// </summary>
    public static bool QuaternionInEqualVeryLowp(Quaternion x, Quaternion y)
    {
        if (Globals.FloatInEqual01(x.x, y.x))
        {
            return true;
        }
        if (Globals.FloatInEqual01(x.y, y.y))
        {
            return true;
        }
        if (Globals.FloatInEqual01(x.z, y.z))
        {
            return true;
        }
        if (Globals.FloatInEqual01(x.w, y.w))
        {
            return true;
        }
        return false;
    }

    public static bool FloatInEqual01(float a, float b)
    {
        // Subtracting the smaller from the larger keeps the difference non-negative; e.g. a=0.3,
        // b=0.15 gives 0.15 > 0.1, so true.
        if (a > b)
        {
            return a - b > 0.1f;
        }
        return b - a > 0.1f;
    }


    public static bool FloatInEqual001(float a, float b)
    {
        if (a > b)
        {
            return (a - b) > 0.01f;
        }
        return (b - a) > 0.01f;
    }

    public static bool FloatInEqual00001(float a, float b)
    {
        if (a > b)
        {
            return (a - b) > 0.0001f;
        }
        return (b - a) > 0.0001f;
    }

    /// <summary>
    /// E.g. a=1.0, b=1.05 takes the second branch: 0.05 &lt; 0.1, so true.
    /// </summary>
    public static bool FloatEqual01(float a, float b)
    {
        if (a > b)
        {
            return a - b < 0.1f;
        }
        return b - a < 0.1f;
    }

    public static bool FloatEqual001(float a, float b)
    {
        if (a > b)
        {
            return a - b < 0.01f;
        }
        return b - a < 0.01f;
    }

    public static bool FloatEqual00001(float a, float b)
    {
        if (a > b)
        {
            return a - b < 0.0001f;
        }
        return b - a < 0.0001f;
    }
}
