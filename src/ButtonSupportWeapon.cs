/*
 * Launches an aircraft support strike after a cooldown. The static set holds the cooldown controls
 * of every live button: Awake adds each one and OnDestroy removes it. OnEnable disables the button
 * if there is no profile, the profile lacks this support, or a cooldown has started.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gui/Button/Support weapon")]
public class ButtonSupportWeapon : UnityBehaviour {
    public AircraftSupportWeaponType WeaponType;
	public CooldownControl cdControl;
    

    public static HashSet<CooldownControl> cdControls = new HashSet<CooldownControl>();
	
	void Awake() {
		cdControls.Add(cdControl);
	}

    void OnEnable() {
        if (Profile.Current == null || !Profile.Current.HasSupport(WeaponType, MissionManager.IsCampaign) || cdControl.StartCd) {
            cdControl.DisableButton();
        } else {
            cdControl.EnableButton();
        }
        // Each enable passes the button's weapon type on to its cooldown control.
        cdControl.WeaponType = WeaponType;
    }

    void OnClick() {
        // Clicks work only in aircraft targeting mode; in any other state an error is logged.
        if (GameStateManager.CurrentState == GameState.AircraftTargetingMode) {
            if (cdControl.EnabledForClick) {
				// On the network level with a connected Photon session, all clients get an RPC
				// carrying the weapon type as an int and the ground point under the view.
				// Otherwise the aircraft is launched locally. The cooldown then starts and the
				// camera returns to ground mode.
				if(GameContent.Instance.CurrentLevel == Level.Level0_Network && NetworkManager.Instance!=null && PhotonNetwork.connected)
					PhotonNetwork.RPC(NetworkManager.Instance.photonView, "CreateAircraftSupportRPC", PhotonTargets.All, (int)WeaponType, GameViewCamera.ViewVectorHitGround.point);
				else
					AircraftSupportManager.AircraftLaunch(WeaponType);
                cdControl.StartCD();
                GameViewCamera.ChangeToGroundMode();
            }
        } else {
            Debug.LogError("Error: Aircraft support available only from \"" + GameState.AircraftTargetingMode + "\" game state");
        }
    }
	
	void OnDestroy() {
		cdControls.Remove(cdControl);
	}
}
