/*
 * Shows one saved profile in the profile list with its name and rank. A static field keeps track
 * of the selected entry so that only one entry looks active. Load asks the server to restore that
 * profile by device id and opens the main menu when the response code is OK.
 */
using UnityEngine;

[AddComponentMenu("Gui/NGUI extends/ProfileContainer ")]
public class ProfileContainer : ContainerElementBase {
    public UILocalize RankLabel;
    public UILabel ProfileNameLabel;
    public UISprite SriteRank;
    public SelectProfileButton ButtonSelect;
    public UISlicedSprite ProfileContainerBg;
    public UISprite ActiveSprite;
    public UISprite CommonSprite;

    /// <summary>
    /// Shared by all instances, this field holds the entry that SetActive was last called on.
    /// </summary>
    private static ProfileContainer currentSelectedProfileContainer;

    private ProfileLite profile;

    public override void Init()
    {
    }
    
    public void SetActive(bool active = false)
    {
        // The previous entry is switched back to its normal look before this one takes over. Its
        // own SetActive call briefly makes it current, and this entry then replaces it on the next
        // step.
        if (this != currentSelectedProfileContainer && currentSelectedProfileContainer != null)
        {
            currentSelectedProfileContainer.SetActive(false);
        }
        currentSelectedProfileContainer = this;

        // Active entries borrow the active sprite's name for the background and hide the select
        // button. Inactive entries show the button.
        ProfileContainerBg.spriteName = active ? ActiveSprite.spriteName : CommonSprite.spriteName;
        ButtonSelect.Show(!active);
    }

    public void SetProfileLite(ProfileLite p)
    {
        profile = p;
        ProfileNameLabel.text = profile.ProfileName;
        // The rank is derived from experience, and its number builds a single string such as
        // "Rank_3". That string serves as both the localize key and the sprite name.
        var rank = "Rank_" + ((int) RankHelper.GetRankByExperience((int) profile.Experience));
        RankLabel.key = rank;
        SriteRank.spriteName = rank;
    }

    public void Load()
    {
        // Removing the handler before adding it prevents duplicate subscriptions when Load is
        // pressed more than once.
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
        ServerConnection.ServerCommunication.RestoreProfileResponse += ProfileRestoreResponse;
        ServerConnection.ServerCommunication.RestoreCurrentUserProfile(true, profile.device_id);
    }

    private void ProfileRestoreResponse( int errCode )
    {
        // The handler unsubscribes on any response. A failed code leaves the screen unchanged.
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
        if( errCode == (int)ResponseCodes.OK )
        {
            GuiManager.ClearNavigationHistory();
            GuiManager.ShowGUIScreen( GUIScreen.MainMenuScreen, true );
        }
    }

    private void OnDestroy()
    {
        ServerConnection.ServerCommunication.RestoreProfileResponse -= ProfileRestoreResponse;
    }
}
