/*
 * A weapon-choice button for the selected turret, set up with Init and used to switch weapons and
 * return to play.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/ButtonPlayerWeapon")]

public class ButtonPlayerWeapon : UnityBehaviour {
	
	public PlayersWeapons WeaponName;
	public UILabel label;
	public UISlicedSprite sprite;
	public UIDragObject dragObject;
	/// <summary>
	/// The enum name is both the localization key for the uppercase label and the sprite name. The
	/// drag target is the grid, so dragging the button moves the whole grid.
	/// </summary>
	public void Init(PlayersWeapons pw, Transform gridTransform)
	{
		WeaponName = pw;
		label.text = Localization.Get(pw.ToString()).ToUpper();
		sprite.spriteName = pw.ToString();
		dragObject.target = gridTransform;
	}
	void OnClick()
	{
		// With no selected turret or no current weapon, the click does nothing and the game state
		// stays as it is.
		if(TurretHelper.SelectedTurret!=null && TurretHelper.SelectedTurret.CurrentWeapon != null)
		{
			// Choosing the weapon already in use just returns to InGame; only a different weapon
			// is set and updates the switch button's sprite.
			if(TurretHelper.SelectedTurret.CurrentWeapon.WeaponType != WeaponName)
			{
				WeaponManager.SetWeapon (WeaponName);
				GameStateManager.ChangeGameState(GameState.InGame);
				ButtonSwitchWeapons.SetSprite(WeaponName);
			}
			else {
				GameStateManager.ChangeGameState(GameState.InGame);
			}
		}
	}
}
