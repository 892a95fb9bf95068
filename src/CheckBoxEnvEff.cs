/*
 * Binds a check box to the profile's particle rendering setting, reading it in Awake and writing
 * each toggle back, so a current profile must exist.
 */
using UnityEngine;

public class CheckBoxEnvEff : UnityBehaviour
{
    public CheckBox CheckBoxControl;

    private void Awake()
    {
        CheckBoxControl.isChecked = Profile.Current.GraphicsSettings.ParticlesRendering;
        CheckBoxControl.OnActivate -= OnActivate;
        CheckBoxControl.OnActivate += OnActivate;
    }

    private void OnActivate(bool isActive)
    {
        Profile.Current.GraphicsSettings.ParticlesRendering = isActive;
    }
}
