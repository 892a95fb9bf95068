/*
 * Applies the profile's stored graphics settings once at start, if a profile exists.
 */
using UnityEngine;

public class MainMenuGraphicsSettingsApplier : UnityBehaviour {
	void Start()
	{
        if(Profile.Current != null && Profile.Current.GraphicsSettings != null)
            Profile.Current.GraphicsSettings.Apply(true);
	}
}
