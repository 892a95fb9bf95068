/*
 * Binds a check box to the profile's grass rendering setting, reading it in Awake and storing each
 * toggle; Profile.Current must be non-null whenever this runs.
 */
using UnityEngine;

[AddComponentMenu("Gui/Controls/CheckBoxGrassRendering")]
public class CheckBoxGrassRendering : UnityBehaviour
{
    public CheckBox CheckBoxControl;

    private void Awake()
    {
        CheckBoxControl.OnActivate -= OnActivate;
        CheckBoxControl.OnActivate += OnActivate;

        CheckBoxControl.isChecked = Profile.Current.GraphicsSettings.GrassRendering;
    }

    private void OnActivate(bool isActive)
    {
        Profile.Current.GraphicsSettings.GrassRendering = isActive;
    }
}
