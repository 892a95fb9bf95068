/*
 * Forwards the click to the current detailed item's upgrade action, if a detailed item exists.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button upgrade weapon")]
public class ButtonUpgradeWeapon : UnityBehaviour {
	void OnClick() {
        if (ShopItemDetailedInfo.Current != null) {
            ShopItemDetailedInfo.Current.UpgradeClicked();
        }
	}
}
