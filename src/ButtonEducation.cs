using UnityEngine;

/// <summary>
/// Opens the education screen when clicked.
/// </summary>
public class ButtonEducation : UnityBehaviour {
	
	void OnClick()
	{
		GuiManager.ShowGUIScreen(GUIScreen.Education, true);
	}
}
