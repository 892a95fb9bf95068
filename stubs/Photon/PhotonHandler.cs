// Stand-in for Photon PUN's PhotonHandler: its Update ends the game's connect on the next frame; its destruction clears Photon.
using UnityEngine;

internal sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonClient local = PhotonNetwork.local;
		if (local.connectionState != ConnectionState.Connecting || Time.frameCount <= local.connectFrame)
			return;
		local.connectionState = ConnectionState.Connected;
		PhotonNetwork.SendToScene("OnConnectedToPhoton", null);
		PhotonNetwork.SendToScene("OnJoinedLobby", null);
	}

	void OnDestroy()
	{
		if (ReferenceEquals(PhotonNetwork.handler, this))
			PhotonNetwork.Clear();
	}
}
