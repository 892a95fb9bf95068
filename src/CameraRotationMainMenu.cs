/*
 * Slowly spins the camera about its local up axis, scaled by frame time.
 */
using UnityEngine;

public class CameraRotationMainMenu : UnityBehaviour
{
	void	Update() 
	{
		// rotate camera
		Transform.RotateAroundLocal(Vector3.up, 0.1f * Time.deltaTime);
	}
}
