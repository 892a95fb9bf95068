/*
 * Fills the profile edit screen from a Profile. This covers the avatar, name, rank, HP, an
 * experience bar toward the next rank, and achievement and weapon progress. If a Facebook user is
 * logged in, it also requests their picture and hands it to the avatar container when the callback
 * arrives. An avatar click opens the avatar selection screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook;

[AddComponentMenu("Gui/Container/ProfileEditContainer")]
public class ProfileEditContainer : ContainerElementBase
{
    public AvatarContainer avatarContainer;
    private Profile profile;
    public UILabel Name;

    public UILabel HP;
    public UILabel ProfileRank;

    public List<UISprite> Stars;

    public ProgressBarControl Experience;
    public ProgressBarControl Achivements;
    public ProgressBarControl Weapons;
    public UISprite rankSprite;
    
    public override void Init()
    {            
    }

    public void SetProfile(Profile pr)
    {
        // A null profile shows an error alert and navigates back without touching any field.
        if (pr == null)
        {
            GuiManager.ShowAlert("Error", "User not load", new[] { "Ok" });
            GuiManager.HistoryBack();
            return;
        }
        profile = pr;

        avatarContainer.SetAvatar(profile.Avatar);
        avatarContainer.OnClickAction = AvatrClickAction;
        // SetAvatar runs before FixScale, so the avatar sprite is enabled when the scale is
        // carried over.
        avatarContainer.FixScale();
        Name.text = pr.ProfileName.ToUpper();

        if (FacebookManager.IsUserLoggedIn)
        {
            // The waiting indicator stays until FBAvatarCallback hides it, on both the error path
            // and the success path.
            WaitingControl.Show();
            FacebookManager.GetUserFBAvatar(FBAvatarCallback, 234, 275);
        }
        else
        {
            avatarContainer.SetFBAvatar(null);
        }

        // Below rank 17, the bar's maximum is the XP needed for the next rank, so rank 5 measures
        // against rank 6. From rank 17 on, the maximum is 0.
        if (((int)pr.Rank) < 17)
        {
            var rank = (Rank) (((int) pr.Rank) + 1);
            Experience.SetData((int)pr.Experience, RankHelper.GetRankXp(rank));
        }
        else
        {
            Experience.SetData((int)pr.Experience, 0);
        }
        
        ProfileRank.text = Localization.Get("Rank_" + (int)profile.Rank).ToUpper();
        HP.text = RankHelper.GetRankHP(pr.Rank).ToString();

        // The totals are the number of members in each enum, so each enum member counts as one
        // achievement or weapon.
        Achivements.SetData(pr.GetNumOfAchievements(), Enum.GetNames(typeof(AchievementName)).Length);
        Weapons.SetData(pr.GetNumOfWeapons(), Enum.GetNames(typeof(PlayersWeapons)).Length);

        rankSprite.spriteName = "Rank_" + (int)pr.Rank;
    }

    private void FBAvatarCallback(FBResult res)
    {
        WaitingControl.Hide();
        if (res.Error != null)
        {
            FbDebug.Error("Can't load facebook avatar. Error = " + res.Error);
            return;
        }

        avatarContainer.SetFBAvatar(res.Texture);
    }

    private void AvatrClickAction()
    {
        GuiManager.ShowGUIScreen(GUIScreen.Avatars, true);
    }
}
