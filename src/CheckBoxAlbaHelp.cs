/*
 * Binds a check box to the profile's ShowAlbasHelp setting; with no current profile the box starts
 * checked and toggles are not stored.
 */
using UnityEngine;


[AddComponentMenu("Gui/Controls/CheckBoxAlbaHelp")]
public class CheckBoxAlbaHelp : UnityBehaviour
{
    public CheckBox CheckBoxControl;

    private void Awake()
    {
        CheckBoxControl.OnActivate -= OnActivate;
        CheckBoxControl.OnActivate += OnActivate;

        // Assigning isChecked directly does not raise OnActivate, so subscribing first causes no
        // write-back here.
        if (Profile.Current != null)
        {
            CheckBoxControl.isChecked = Profile.Current.ShowAlbasHelp;
        }
        else
        {
            CheckBoxControl.isChecked = true;
        }
    }

    private void OnActivate(bool isActive)
    {
        if (Profile.Current != null)
        {
            Profile.Current.ShowAlbasHelp = isActive;
        }
    }
}
