/*
 * Sells the shield currently shown in the detailed shield view.
 */
using UnityEngine;


public class ButtonSellShield : UnityBehaviour {
    void OnClick() {
		ShieldDetailedInfo.Current.Sell();
    }
}
