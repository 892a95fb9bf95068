using UnityEngine;

public static class AccelerometerControl
{
    private static Vector3 calibrationVector;
    private static Vector3 forwardCalibrated;
    /// <summary>
    /// Set when the device held at calibration leans mostly along positive y; it flips the x axis.
    /// </summary>
    private static bool isUpsideDown;
    
    // call this function before using acceleromether
    public static void Calibrate()
    {
        calibrationVector = Input.acceleration;
        // Keeps only the y and z parts so later tilt is measured in the vertical plane.
        forwardCalibrated = new Vector3(0, calibrationVector.y, calibrationVector.z);
        if ( Mathf.Abs(calibrationVector.y) > Mathf.Abs(calibrationVector.z) && calibrationVector.y > 0 )
        {
            isUpsideDown = true;
        }
        else
        {
            isUpsideDown = false;
        }
    }
    
    // get axises from accelerometer
    public static Vector2 GetAxises()
    {
        Vector2 ret = Vector2.zero;
        
        // current ax:[-1..1], ay: [-1..1], az: [-1..1]
        Vector3 accel = Input.acceleration;
        
        // calibrated accelvect in vert plane
        Vector3 accelXcalibrated = new Vector3(calibrationVector.x, accel.y, accel.z); 
        
        // calibrated X to degrees [-90.. 90]
        float xsign = Mathf.Sign(accel.x - calibrationVector.x);
        
        // current vector in horiz plane
        Vector3 accelForwardPart = new Vector3(0, accel.y, accel.z);
        
        // calculate sign of rotation
        Vector3 cross = Vector3.Cross(forwardCalibrated, accelForwardPart);
        // The cross-product direction along the x axis tells forward from backward tilt.
        float ysign = Mathf.Sign( Vector3.Dot(cross,Vector3.right) );
        
        // restricted miiltiplier to 90 in both directions
        ret.x = xsign * Vector3.Angle(accel, accelXcalibrated) / 90;
        // Angles are divided by 90, so a 45 degree tilt gives 0.5 and 90 degrees gives 1.
        ret.y = ysign * Vector3.Angle(accelForwardPart, forwardCalibrated) / 90;
        
        // if device upside down - reverse x axis
        if(isUpsideDown)
            ret.x = -ret.x;
        
        return ret;
    }   
}
