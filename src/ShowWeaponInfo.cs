/*
 * On click, shows an alert titled with the detailed weapon's name, with a body keyed by that name
 * plus "_info" and a single "ok" button whose action is null.
 */
using UnityEngine;

public class ShowWeaponInfo : UnityBehaviour
{
    private void OnClick()
    {
            GuiManager.ShowAlert(TabGridContainer.DetailedInfoWeapon.ToString(), TabGridContainer.DetailedInfoWeapon.ToString() + "_info", new string[] { "ok" }, new System.Action[1], null);
        
    }
}
