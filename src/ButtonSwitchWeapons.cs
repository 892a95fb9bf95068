/*
 * Weapon switch button showing the current weapon's sprite and title plus a cooldown fill during a
 * switch. The first instance to start becomes the static Instance used by SetSprite and
 * GetSpriteName. It listens to the static turret switch-start and switch-end events. The button is
 * unclickable from switch start to switch end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gui/Button/Button Switch Weapons")]
public class ButtonSwitchWeapons : UnityBehaviour {
    /// <summary>
    /// Maps each weapon to a sprite name; it is searched linearly by weapon.
    /// </summary>
    public List<WeaponsSprites> Weapons;

    /// <summary>
    /// For internal use.
    /// </summary>
	public UISprite FGCdSprite;

    /// <summary>
    /// For internal use.
    /// </summary>
    public UISprite BGCdSprite;
    
    /// <summary>
    /// For internal use.
    /// </summary>
    public UILabel WeaponTitle;

    /// <summary>
    /// Only the first started instance is kept; it is cleared in OnDestroy only if it is still this
    /// one.
    /// </summary>
    private static ButtonSwitchWeapons Instance;
    /// <summary>
    /// Seconds elapsed in the current switch; it is reset to 0 at switch start and end.
    /// </summary>
    private float switchingTime;
	
	void Start() {
        if (Instance == null) {
            Instance = this;
        }
        if (TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null) {
            SetSprite(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
			WeaponTitle.text = Localization.Get(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType.ToString()).ToUpper();			
        } else {
            SetSprite(PlayersWeapons.RPK);
            Debug.LogError("Error: no turret or no weapon on turret");
        }	
		// Remove-then-add avoids duplicate handlers on the static turret events, which are
		// released in OnDestroy.
		Turret.OnWeaponSwitchEnd -= Turret_OnWeaponSwitchEnd;
		Turret.OnWeaponSwitchEnd += Turret_OnWeaponSwitchEnd;
		Turret.OnWeaponSwitchStart -= Turret_OnWeaponSwitchStart;
		Turret.OnWeaponSwitchStart += Turret_OnWeaponSwitchStart;
	}
	
	void OnEnable() {
		// Without a selected turret or weapon, the RPK sprite is shown as a fallback.
		if(TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null ) {
            SetSprite(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
		} else {
			SetSprite(PlayersWeapons.RPK);
		}
	}
	
	void Turret_OnWeaponSwitchStart() {
        SetSprite(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
        this.collider.enabled = false;
        FGCdSprite.fillAmount = switchingTime = 0f;
	}
	
	void Turret_OnWeaponSwitchEnd() {
        SetSprite(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
		WeaponTitle.text = Localization.Get(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType.ToString()).ToUpper();
		this.collider.enabled = true;
        FGCdSprite.fillAmount = switchingTime = 0f;
	}
	
	/// <summary>
	/// The camera leaves aircraft mode first; the state is then toggled between switching weapons
	/// and in-game.
	/// </summary>
	void OnClick() {
        if (GameStateManager.CurrentState == GameState.AircraftTargetingMode) {
            GameViewCamera.ChangeToGroundMode();
        }
        if (GameStateManager.CurrentState != GameState.SwitchingWeapons) {
			GameStateManager.ChangeGameState(GameState.SwitchingWeapons);
        } else {
            GameStateManager.ChangeGameState(GameState.InGame);
        }
	}

    void Update() {
        if (Turret.IsSwitchingWeaponNow) {
            switchingTime += Time.deltaTime;
            // The fill drains from 1 to 0 over the turret's whole switch time. With a 2-second
            // switch and 0.5 seconds elapsed, the fill is 1 - 0.5 / 2 = 0.75.
            FGCdSprite.fillAmount = 1f - switchingTime / TurretHelper.SelectedTurret.WholeSwitchTime;
        }
    }

    void OnDestroy() {
        Turret.OnWeaponSwitchEnd -= Turret_OnWeaponSwitchEnd;
		Turret.OnWeaponSwitchStart -= Turret_OnWeaponSwitchStart;
        if (Instance == this) {
            Instance = null;
        }
    }

    /// <summary>
    /// With no Instance this does nothing. When the weapon has an entry, both cooldown sprites take
    /// the weapon's enum name as sprite name, not the entry's spriteName. An unknown weapon only
    /// logs an error.
    /// </summary>
    public static void SetSprite(PlayersWeapons pw) {
        if (Instance == null) {
            return;
        }
        int wi = -1;
        for (int i = 0; i < Instance.Weapons.Count; i++) {
            if (Instance.Weapons[i].weapon == pw) {
                wi = i;
                break;
            }
        }
        if (wi >= 0 && wi < Instance.Weapons.Count) {
            string sprite = pw.ToString();
            Instance.FGCdSprite.spriteName = sprite;
            Instance.BGCdSprite.spriteName = sprite;
        } else {
            Debug.LogError("Error: can't find sprite for weapon \"" + pw + "\"");
        }
    }

    /// <summary>
    /// Returns the entry's spriteName, or an empty string when there is no Instance or no entry for
    /// the weapon.
    /// </summary>
    public static string GetSpriteName(PlayersWeapons pw) {
        if (Instance == null) {
            return string.Empty;
        }
        int wi = -1;
        for (int i = 0; i < Instance.Weapons.Count; i++) {
            if (Instance.Weapons[i].weapon == pw) {
                wi = i;
                break;
            }
        }
        if (wi >= 0 && wi < Instance.Weapons.Count) {
            return Instance.Weapons[wi].spriteName;
        } else {
            Debug.LogError("Error: can't find sprite for weapon \"" + pw + "\"");
            return string.Empty;
        }
    }
}
