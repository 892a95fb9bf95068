/*
 * Every frame, hides this object's children on the first-run, email login and profile creation
 * screens, and on the weapon switch screen during the education level. It shows them on any other
 * screen.
 */
using UnityEngine;

public class ButtonShopHider : UnityBehaviour {
	// Update is called once per frame
	void Update ()
	{
        if(GuiManager.CurrentScreen == GUIScreen.FirstRunScreen || GuiManager.CurrentScreen == GUIScreen.EmailLoginScreen
            || GuiManager.CurrentScreen == GUIScreen.CreateProfileScreen
            || (GuiManager.CurrentScreen == GUIScreen.SwitchWeapon && GameContent.Instance.CurrentLevel == Level.Level0_Education))
        {
            SetChildrenEnabled(false);
        }
        else
        {
			SetChildrenEnabled(true);
        }
	}


    /// <summary>
    /// Only direct children are toggled; this object itself stays active, so Update keeps running.
    /// </summary>
    private void SetChildrenEnabled(bool enable)
    {
        int count = transform.childCount;

        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(enable);
        }
    }
}
