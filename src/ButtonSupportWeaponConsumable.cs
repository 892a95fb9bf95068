/*
 * Launches a consumable aircraft support and keeps its remaining count in the label as "x" plus
 * the number. A not-available marker is shown once the profile has none left.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Support weapon consumable")]
public class ButtonSupportWeaponConsumable : UnityBehaviour {
    public AircraftSupportWeaponType WeaponType;
    public UILabel supportCount;
    public Transform notAvailable;    

    void OnEnable() {
        // The marker is hidden first, so it is shown only when a profile exists and lacks the
        // support.
        Active(notAvailable, false);
        if (Profile.Current != null) {
            supportCount.text = "x" + Profile.Current.ConsumableSupportCount(WeaponType, MissionManager.IsCampaign);
            if (!Profile.Current.HasConsumableSupport(WeaponType, MissionManager.IsCampaign)) {
                Active(notAvailable, true);
            }
        }        
    }

    void OnClick() {
        if (GameStateManager.CurrentState == GameState.AircraftTargetingMode) {
            if (Profile.Current.HasConsumableSupport(WeaponType, MissionManager.IsCampaign)) {
                			
				// Launch is by RPC to all clients on a connected network level, otherwise local,
				// as with the non-consumable support.
				if(GameContent.Instance.CurrentLevel == Level.Level0_Network && NetworkManager.Instance!=null && PhotonNetwork.connected)
					PhotonNetwork.RPC(NetworkManager.Instance.photonView, "CreateAircraftSupportRPC", PhotonTargets.All, (int)WeaponType, GameViewCamera.ViewVectorHitGround.point);
				else
					AircraftSupportManager.AircraftLaunch(WeaponType);
				
                // One use is subtracted and the label refreshed. For example, a count of 1 becomes
                // "x0" and the marker appears.
                Profile.Current.SubConsumableSupport(WeaponType, MissionManager.IsCampaign);
                supportCount.text = "x" + Profile.Current.ConsumableSupportCount(WeaponType, MissionManager.IsCampaign);
                if (!Profile.Current.HasConsumableSupport(WeaponType, MissionManager.IsCampaign)) {
                    Active(notAvailable, true);
                }
            }
        } else {
            Debug.LogError("Error: Aircraft support available only from \"" + GameState.AircraftTargetingMode + "\" game state");
        }
    }
}
