using UnityEngine;

/// <summary>
/// Root of the first-run screen; GuiManager creates and destroys it.
/// </summary>
[AddComponentMenu("Gui/Screen/First run screen")]
public class FirstRunScreen : UnityBehaviour
{
}
