/*
 * Represents one incoming friend request. SetFriendData stores the other user and the current
 * user, and the accept and reject actions send both ids to the server. Each callback logs and
 * raises OnRequestAcceptOrDeny without inspecting the reply, so listeners learn only that the call
 * returned. SetFriendData must run first, because both actions read currentUser.Id and
 * UserData.Id.
 */
using UnityEngine;
using UnityUtils;
using System;
using Plugins.GameCenter;

public class GameCenterFriendRequest : UnityBehaviour
{
    public event Action OnRequestAcceptOrDeny;

    public UILabel FriendName;
    public AvatarContainer FriendIcon;
    public UISprite OnlineStatus;
    public GameCenterUtils.Models.User UserData;
    /// <summary>
    /// Set from loadedUser and sent as the first id in both requests, ahead of UserData.Id.
    /// </summary>
    GameCenterUtils.Models.User currentUser;

    /// <summary>
    /// Unlike the friend-list entry, this has no selection or badge state to reset.
    /// </summary>
    public void SetFriendData(string friendName, int avatar, bool isOnline, GameCenterUtils.Models.User user, GameCenterUtils.Models.User loadedUser)
    {
        this.FriendIcon.SetAvatar(avatar);
        FriendName.text = friendName;
        this.OnlineStatus.color = isOnline ? new Color(0.5568628f, 0.5686275f, 0.34509805f) : Color.black;

        this.UserData = user;
        currentUser = loadedUser;
    }


    public void AcceptRequest()
    {
        GameCenterRequests.AcceptFrendsRequest(currentUser.Id, UserData.Id,
                                                (sender, result) => 
                                                { 
                                                     Debug.Log("Accept friend request for user " + UserData.Name);
                                                     if (OnRequestAcceptOrDeny != null)
                                                     {
                                                         OnRequestAcceptOrDeny();
                                                     }
                                                });
    }

    public void CancelRequest()
    {
        // Same flow as AcceptRequest but through the reject call; the callback raises the same
        // event, so listeners cannot tell accept from reject.
        GameCenterRequests.RejectFrendsRequest(currentUser.Id, UserData.Id,
                                                (sender, result) =>
                                                {
                                                    Debug.Log("Accept friend request for user " + UserData.Name);
                                                    if (OnRequestAcceptOrDeny != null)
                                                    {
                                                        OnRequestAcceptOrDeny();
                                                    }
                                                });
    }

    void OnDestroy()
    {
        // With the event cleared, a reply that arrives after destruction reaches no listener,
        // because the callback checks for null.
        OnRequestAcceptOrDeny = null;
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
