using UnityEngine;

/// <summary>
/// Loads the profile of its card from the server and marks the card as the active one.
/// </summary>
[AddComponentMenu("Gui/Button/Select profile")]
public class SelectProfileButton : UnityBehaviour
{
	public void Show(bool show)
	{
		Active(gameObject, show);
	}

	private void OnClick()
	{
		ProfileContainer container = NGUITools.FindInParents<ProfileContainer>(gameObject);
		container.SetActive(true);
		container.Load();
	}
}
