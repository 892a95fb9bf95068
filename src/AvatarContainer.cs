/*
 * Shows a player's avatar as either a sprite from an atlas or a downloaded Facebook picture. Only
 * one of the two is visible at a time. FixScale moves the container's own scale onto its children.
 * A click either runs a caller-supplied action or saves the chosen avatar index to the current
 * profile and goes back.
 */
using System;
using UnityEngine;

[AddComponentMenu("Gui/Container/AvatarContainer")]
public class AvatarContainer : ContainerElementBase
{
    public UISprite Avatar;
    public UITexture FBAvatar;
    public Action OnClickAction { get; set; }
    
    private int avatar;

    public override void Init()
    {
    }

    /// <summary>
    /// Resets the container to unit scale and multiplies the saved x and y scale into the
    /// background sprite, the enabled avatar sprite and the collider size. The result keeps the
    /// same size on screen while the root stays at scale 1.
    /// </summary>
    public void FixScale()
    {
        var newScale = this.Transform.localScale;
        this.Transform.localScale = new Vector3(1, 1);
        
        var bg = this.GetComponentInChildren<UISprite>();
        var collider = this.GetComponentInChildren<BoxCollider>();
        // For example, a container scale of (2, 0.5) and a background scale of (100, 100) give a
        // background scale of (200, 50). The two-argument Vector3 sets z to 0.
        bg.cachedTransform.localScale = new Vector3(bg.cachedTransform.localScale.x * newScale.x, bg.cachedTransform.localScale.y * newScale.y);
        if (Avatar.enabled)
        {
            Avatar.transform.localScale = new Vector3(Avatar.transform.localScale.x * newScale.x, Avatar.transform.localScale.y * newScale.y);
            // Only the y position is scaled, so the avatar's vertical offset follows the squashed
            // or stretched height.
            Avatar.transform.localPosition = new Vector3(Avatar.transform.localPosition.x, Avatar.transform.localPosition.y * newScale.y, Avatar.transform.localPosition.z);
        }

        if (collider != null)
        {
            collider.size = new Vector3(collider.size.x * newScale.x, collider.size.y * newScale.y);
        }
    }

    public void SetAvatar(int avatar)
    {
        // The index is kept so that the default click handler can store it in the profile.
        this.avatar = avatar;
        Avatar.spriteName = "avatar_" + avatar;
        // The sprite visibility is switched here only when FBAvatar is assigned.
        if (FBAvatar != null)
        {
            Avatar.enabled = true;
            FBAvatar.enabled = false;
        }
    }

    public void SetFBAvatar(Texture fbavatar)
    {
        if (fbavatar != null)
        {
            FBAvatar.enabled = true;
            FBAvatar.mainTexture = fbavatar;
            // The picture copies the sprite's transform, so FixScale results apply to it as well.
            FBAvatar.transform.localScale = Avatar.transform.localScale;
            FBAvatar.transform.localPosition = Avatar.transform.localPosition; 
            Avatar.enabled = false;
        } else
        {
            Avatar.enabled = true;
            FBAvatar.enabled = false;            
        }
    }

    public string GetAvatar()
    {
        return Avatar.spriteName;
    }

    /// <summary>
    /// Copies the sprite names of the avatar atlas, in atlas list order.
    /// </summary>
    public string[] GetAvatarNames()
    {
        var list = Avatar.atlas.spriteList;
        var array = new string[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            array[i] = list[i].name;
        }

        return array;
    }

    protected override void OnClick()
    {
        // While a logged-in user's Facebook picture is shown, clicks are ignored.
        if (FacebookManager.IsUserLoggedIn && FBAvatar.mainTexture != null)
        {
            return;
        }

		if (OnClickAction != null) {
			OnClickAction ();
		} else {
			// The default action saves the avatar index last passed to SetAvatar and then returns
			// to the previous screen.
			Profile.Current.Avatar = avatar;
			Profile.Current.Save (true);
			GuiManager.HistoryBack ();
		}
    }
}
