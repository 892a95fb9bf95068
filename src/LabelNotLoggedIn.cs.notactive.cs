/*
 * Hides this label on enable when the logged-in state equals 1.
 */
using ServerConnection;
using UnityEngine;

public class LabelNotLoggedIn : UnityBehaviour
{
    void OnEnable()
    {
        if (ServerCommunication.LogedIn == 1)
        {
            UnityBehaviour.Active(Transform, false, true);
        }
    }

}
