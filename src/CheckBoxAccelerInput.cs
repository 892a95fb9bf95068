/*
 * Binds a check box to the accelerometer input flag: it reads the flag in Awake and writes it back
 * on every toggle.
 */
using UnityEngine;

[AddComponentMenu("Gui/Controls/CheckBoxAccelerInput")]
public class CheckBoxAccelerInput : UnityBehaviour
{
    public CheckBox CheckBoxControl;

    private void Awake()
    {
        CheckBoxControl.isChecked = InputManager.IsAccelerometrInput;
        // Removing the handler before adding it keeps it from being attached twice.
        CheckBoxControl.OnActivate -= OnActivate;
        CheckBoxControl.OnActivate += OnActivate;
    }

    private void OnActivate(bool isActive)
    {
        InputManager.IsAccelerometrInput = isActive;
    }
}
