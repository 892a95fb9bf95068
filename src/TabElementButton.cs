using UnityEngine;

/// <summary>
/// A tab of a tab container; a click remembers the tab, marks it and fills the grid with its
/// elements.
/// </summary>
[AddComponentMenu("Gui/Button/Tab element button")]
public class TabElementButton : UnityBehaviour
{
	public UILabel NameLabel;
	public GameObject ActiveMark;

	private TabElementType type;
	private TabContainer container;

	public void SetElement(string nameKey, TabElementType type, TabContainer container)
	{
		this.type = type;
		this.container = container;
		NameLabel.text = Localization.Get(nameKey).ToUpper();
		if (ActiveMark != null)
			Active(ActiveMark, false);
	}

	public void Activate()
	{
		foreach (TabElementButton tab in container.ButtonsTabElementsTransForm.GetComponentsInChildren<TabElementButton>())
		{
			if (tab.ActiveMark != null)
				Active(tab.ActiveMark, tab == this);
		}
		container.LastActiveTab = type;
		container.GetComponentInChildren<TabGridContainer>().SetElements(type);
	}

	private void OnClick()
	{
		Activate();
	}
}
