// Stand-in for Photon PUN's PhotonView: RPCs reach the view with the same viewID on each client that the targets name.
public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;
	internal PhotonClient client;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		(client ?? PhotonNetwork.local).RPC(viewID, methodName, target, parameters);
	}
}
