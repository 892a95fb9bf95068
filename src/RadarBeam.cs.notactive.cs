/*
 * Spins the object around z by the frame's scaled amount; when the time scale is 0, it stops.
 */
using UnityEngine;

public class RadarBeam : MonoBehaviour
{
    public float RotationSpeed = 10.0f;

    private void Start()
    {

    }

    private void Update()
    {
        // The rotation is per frame rather than per second, so its speed depends on the frame
        // rate.
        transform.Rotate(new Vector3(0f, 0f, -RotationSpeed * Time.timeScale));
    }
}
