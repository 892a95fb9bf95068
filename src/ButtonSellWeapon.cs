/*
 * Sells the item in the detailed view, with two guards when a turret is selected. Selling is
 * refused while a weapon switch is in progress. It is also refused for the weapon type the turret
 * is currently using.
 */
using UnityEngine;


public class ButtonSellWeapon : UnityBehaviour {
    void OnClick() {		
		if (TurretHelper.SelectedTurret != null) {
			if (Turret.IsSwitchingWeaponNow) {
				GuiManager.ShowAlert("Sorry", "YCSWWS", new string[] { "ok" }, new System.Action[1]);
				return;
			}
			
			// With a selected turret but no current weapon, nothing is sold.
			if (TurretHelper.SelectedTurret.CurrentWeapon != null) {
				if (TurretHelper.SelectedTurret.CurrentWeapon.WeaponType == WeaponDetailedInfo.Current.WeaponType) {				
					GuiManager.ShowAlert("Sorry", "YCSAW", new string[] { "ok" }, new System.Action[1]);				
				} else {
					ShopItemDetailedInfo.Current.Sell();
				}
			}
		} else {
			ShopItemDetailedInfo.Current.Sell();
		}
    }
}
