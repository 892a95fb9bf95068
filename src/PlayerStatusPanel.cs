/*
 * Shows the current player's money, name, rank and avatar. While the panel is enabled,
 * SetPanelData refreshes everything 0.5 s after enabling and then every 5 s. Between refreshes,
 * Update rewrites the money label whenever the profile's money differs from the cached copy. With
 * no profile it shows a guest name and the rank-0 title.
 */
using Assets.Scripts.Utils;
using UnityEngine;

public class PlayerStatusPanel : UnityBehaviour
{
    public UILabel Moneylabel;

    public UISprite PlayerIcon;
    public UITexture FBAvatar;

    public UILabel PlayerName;
    public UILabel PlayerRank;

	/// <summary>
	/// The money value last written to the label, which Update uses to detect changes.
	/// </summary>
	Secure.SecureInt32 Money;

    private void SetPanelData()
    {
        if (Profile.Current != null)
        {
            Moneylabel.text = MoneyHelper.GetFormattedMoneyString((int) Profile.Current.Money);

            PlayerName.text = Profile.Current.ProfileName;
            PlayerRank.text = Localization.Get("Rank_" + (int)Profile.Current.Rank).ToUpper();
            PlayerIcon.spriteName = "avatar_" + Profile.Current.Avatar;

            Money = Profile.Current.Money;
        }
        else
        {
            Moneylabel.text = string.Empty;
            PlayerName.text = "Guest";
            PlayerRank.text = Localization.Get("Rank_0").ToUpper();
        }

        // When the user is logged in to Facebook, the avatar texture replaces the sprite icon and
        // is requested again on every refresh, passing 105 and 105.
        if (FacebookManager.IsUserLoggedIn)
        {
            FBAvatar.enabled = true;
            PlayerIcon.enabled = false;

            FacebookManager.GetUserFBAvatar(FBAvatarCallback, 105, 105);
        }
        else
        {
            FBAvatar.enabled = false;
            PlayerIcon.enabled = true;
        }
    }

    private void FBAvatarCallback(FBResult res)
    {
        // On error the previous texture stays in place and only a log entry is written.
        if (res.Error != null)
        {
            FbDebug.Error("Can't load facebook avatar. Error = " +res.Error);
            return;
        }

        FBAvatar.mainTexture = res.Texture;
    }

    void Start()
    {

    }

    void OnEnable()
    {
        // Cancelling first keeps repeated enables from stacking several schedules.
        CancelInvoke("SetPanelData");
        InvokeRepeating("SetPanelData", 0.5f, 5f);
    }

    void OnDisable()
    {
        CancelInvoke("SetPanelData");
    }

    void Update()
    {
        if (Profile.Current != null)
        {
            if (Money == null || Money != (int) Profile.Current.Money)
            {
                Money = Profile.Current.Money;
                Moneylabel.text = MoneyHelper.GetFormattedMoneyString((int) Profile.Current.Money);
            }
        }       
    }

    void OnDestroy()
    {
        CancelInvoke("SetPanelData");
    }
}
