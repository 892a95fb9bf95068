using UnityEngine;

public class GeometryUtils
{
    public static void FastRotateVectorAboutArbitraryAxis(ref Vector3 rotateVector, Vector3 axis, float angle)
    { 
        float s = Mathf.Sin(angle);
        float c = Mathf.Cos(angle);
        float mx = axis.x * s;
        float my = axis.y * s;
        float mz = axis.z * s;
        float nx = my * rotateVector.z - mz * rotateVector.y + c * rotateVector.x;
        float ny = mz * rotateVector.x - mx * rotateVector.z + c * rotateVector.y;
        float nz = mx * rotateVector.y - my * rotateVector.x + c * rotateVector.z;

        rotateVector.x = nx;
        rotateVector.y = ny;
        rotateVector.z = nz;
    }
}
