using UnityEngine;

/// <summary>
/// Hides the news panel when clicked.
/// </summary>
public class NewsCloseBtn : UnityBehaviour {

	void OnClick () {
		GuiManager.HideNews();
	}

}
