/*
 * Hides the antialiasing option on non-HD builds. The current profile's graphics settings are
 * re-applied whenever the panel is disabled or destroyed, so changes take effect on leaving it.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/SettingsGraphicsContainer ")]
public class SettingsGraphicsContainer : ContainerElementBase
{
    public GameObject AntialiasingSettingsParent;

	void Awake ()
	{
        if (!Version.IsHd && AntialiasingSettingsParent != null)
        {
            // Destroying the parent removes the option's whole group of controls from this panel.
            Destroy(AntialiasingSettingsParent);
        }
	}
	
	public override void Init()
	{
	}

    public void OnDestroy()
    {
        // A null current profile skips the apply, so teardown without a loaded profile does
        // nothing.
        if(Profile.Current != null) Profile.Current.GraphicsSettings.Apply(true);
    }

    public void OnDisable()
    {
        if (Profile.Current != null) Profile.Current.GraphicsSettings.Apply(true);
    }
}
