/*
 * Reads the attached light's direction, colour and intensity once on Awake, then pushes them every
 * frame, in edit mode too, as global shader vectors.
 */
using UnityEngine;

[AddComponentMenu("Lights/Sun")]
[ExecuteInEditMode]
public class Sun : UnityBehaviour {
	// Store a reference to the sun that we find
	private Light sun;
	private Color sunColor = Color.white;
	private float sunIntensity = 1;
	public bool reinit = false;

	private Vector3 SunDirWS;
	
	void Awake () {
		Init();
	}

	void Init() {
		sun = light;
		if(sun != null) {
			// Points from the scene toward the light, opposite its forward axis.
			SunDirWS = -sun.transform.forward;
			sunColor = sun.color;
			sunIntensity = sun.intensity;
		} else {
			Debug.Log("sun == null");
			SunDirWS = new Vector3(0, -1, 0);
		}
	}

	void Update () {
		Shader.SetGlobalVector("WSSunDir", SunDirWS);
		// The colour is sent already multiplied by intensity.
		Shader.SetGlobalVector("SunColor", sunColor * sunIntensity);
	}
}
