using ServerConnection;
using UnityEngine;

/// <summary>
/// Hides itself on enable when the communication layer login is done.
/// </summary>
public class LabelNotLoggedIn : UnityBehaviour
{
    void OnEnable()
    {
        if (ServerCommunication.LogedIn == (Secure.SecureInt32)LogedIn.CommunicationLayerLogedIn)
        {
            UnityBehaviour.Active(Transform, false, true);
        }
    }

}
