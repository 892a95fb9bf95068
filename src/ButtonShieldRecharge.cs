/*
 * Recharges the installed shield. In a campaign the recharge is free. Elsewhere it needs an energy
 * shield and is paid from the profile's money.
 */
using UnityEngine;

public class ButtonShieldRecharge : UnityBehaviour {
	
	void OnClick() {
		Profile profile = Profile.Current;
		if (profile.InstalledShield != null) {			
			if (MissionManager.IsCampaign) {
				profile.InstalledShield.Recharge();
			} else if (profile.HasShiled(ShieldType.Energy)) {
				int rechargeCost = PriceManager.GetChargeCost(ShieldType.Energy, profile.GetShieldLvl(ShieldType.Energy));				
				// Money must exceed the cost strictly. With 100 money and a cost of 100 nothing
				// happens; with 101 the shield recharges, 100 is subtracted and the shield-use
				// achievement hook runs.
				if (profile.Money - rechargeCost > 0) {
					profile.InstalledShield.Recharge();
					profile.SubMoney(rechargeCost);
					AchievementHelper.OnUseShield();
				}
			}
		}
	}
}
