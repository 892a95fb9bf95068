/*
 * Represents one entry in a friend list. SetFriendData fills the name, avatar, online colour,
 * unread badge and user model, and a click toggles a selection highlight. Active reports each
 * toggle through OnActive, while Deactive clears the highlight without raising it.
 */
using UnityEngine;
using UnityUtils;
using System;
using Plugins.GameCenter;

public class GameCenterFriend : UnityBehaviour
{
    public event Action<GameCenterFriend> OnActive;

    public GameObject Focus;
    public UILabel FriendName;
    public AvatarContainer FriendIcon;
    public UISprite OnlineStatus;
    public bool IsActive = false;
    public GameCenterUtils.Models.User UserData;
    public UserType Type = UserType.Friend;

    public GameObject NewMessagesGO;
    public UILabel NewMessagesCount;

    /// <summary>
    /// Also resets the highlight and IsActive, so a reused entry starts unselected; the badge shows
    /// only for a positive count.
    /// </summary>
    public void SetFriendData(string friendName, int avatar, bool isOnline, GameCenterUtils.Models.User user, UserType type, int newMessagesCount = 0)
    {
        FriendIcon.SetAvatar(avatar);
        FriendName.text = friendName;
        this.OnlineStatus.color = isOnline ? new Color(0.5568628f, 0.5686275f, 0.34509805f) : Color.black;
        UnityBehaviour.Active(Focus, false);

        UserData = user;
        IsActive = false;
        Type = type;

        if (newMessagesCount > 0)
        {
            UnityBehaviour.Active(NewMessagesGO, true);
            NewMessagesCount.text = newMessagesCount.ToString();
        }
        else
        {
            UnityBehaviour.Active(NewMessagesGO, false);
        }
    }


    public void Active(bool flag)
    {
        IsActive = flag;
        UnityBehaviour.Active(Focus, flag);
        if (OnActive != null)
        {
            OnActive(this);
        }
    }

    /// <summary>
    /// Does not raise OnActive, so a listener can clear other entries without triggering its own
    /// handler again.
    /// </summary>
    public void Deactive()
    {
        IsActive = false;
        UnityBehaviour.Active(Focus, false);
    }

    void OnClick()
    {
        Active(!IsActive);
    }

    void OnDestroy()
    {
        // Dropping the handlers releases every subscriber once the entry is destroyed.
        OnActive = null;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
