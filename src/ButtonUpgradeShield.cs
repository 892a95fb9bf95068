/*
 * Forwards the click to the upgrade action of the detailed shield view.
 */
using UnityEngine;


public class ButtonUpgradeShield : UnityBehaviour {
    void OnClick() {
		ShieldDetailedInfo.Current.UpgradeClicked();
    }
}
