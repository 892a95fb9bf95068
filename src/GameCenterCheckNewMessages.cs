/*
 * Polls DefenceGameCenterManager.UnreadMessagesCount every frame and shows the badge with that
 * number while it is above zero, hiding it otherwise; Start hides the badge before the first poll.
 */
using UnityEngine;
using UnityUtils;

public class GameCenterCheckNewMessages : UnityBehaviour 
{
    public UILabel NewMessagesCount;
    public GameObject NewMessagesCountGO;




	// Use this for initialization
	void Start ()
    {
        UnityBehaviour.Active(NewMessagesCountGO, false);
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        int count = DefenceGameCenterManager.UnreadMessagesCount;
        if (count > 0)
        {
            NewMessagesCount.text = count.ToString();
            UnityBehaviour.Active(NewMessagesCountGO, true);
        }
        else
        {
            UnityBehaviour.Active(NewMessagesCountGO, false);
        }

	}

}
