// Stand-in for Photon PUN's Photon.MonoBehaviour: a MonoBehaviour that finds the PhotonView on its object.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}
