/*
 * Rotates a vector in place about an axis through the origin without building a quaternion or
 * matrix.
 */
using UnityEngine;

public class GeometryUtils
{
    /// <summary>
    /// Computes v·cos + (axis×v)·sin + axis·(axis·v)(1−cos) with the angle in radians; the axis
    /// should be unit length. E.g. axis (0,0,1), angle π/2 and v (1,0,0) give s=1, c=0, d=0, and v
    /// becomes (0,1,0).
    /// </summary>
    public static void FastRotateVectorAboutArbitraryAxis(ref Vector3 rotateVector, Vector3 axis, float angle)
    { 
        float s = Mathf.Sin(angle);
        float c = Mathf.Cos(angle);
        float mx = axis.x * s;
        float my = axis.y * s;
        float mz = axis.z * s;
        float d = (axis.x * rotateVector.x + axis.y * rotateVector.y + axis.z * rotateVector.z) * (1f - c);
        float nx = my * rotateVector.z - mz * rotateVector.y + c * rotateVector.x + axis.x * d;
        float ny = mz * rotateVector.x - mx * rotateVector.z + c * rotateVector.y + axis.y * d;
        float nz = mx * rotateVector.y - my * rotateVector.x + c * rotateVector.z + axis.z * d;

        // The new components are held in locals until all three are computed, because each formula
        // reads the old x, y and z.
        rotateVector.x = nx;
        rotateVector.y = ny;
        rotateVector.z = nz;
    }
}
