using UnityEngine;

/// <summary>
/// Button Show MoneyShop
/// </summary>
public class ButtonShowMoneyShop : UnityBehaviour {
	private void OnClick() {
        // The tab is set before the shop opens so it shows the money tab first.
        TabContainerShop.ActiveTab = TabElementType.money;
		GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);		
	}
}
