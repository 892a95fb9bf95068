/*
 * Fills the shield sprite with the installed shield's current state, or shows it empty when there
 * is no profile or no shield.
 */
using UnityEngine;

[AddComponentMenu("Gui/IngameUI/ShieldSprite")]
public class ShieldSprite : UnityBehaviour
{
    public UISprite fss;

    private void Update()
    {
        if (Profile.Current != null && Profile.Current.InstalledShield != null)
            this.fss.fillAmount = Profile.Current.InstalledShield.CurrentState;
        else
            this.fss.fillAmount = 0.0f;
    }
}
