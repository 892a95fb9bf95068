using UnityEngine;

public class NetworkSupportWeaponDisabler : MonoBehaviour
{
	public SupportWeapon Weapon;

	// Use this for initialization
	void Start ()
	{
		// Read only at Start, so a player joining later does not change it.
		Weapon.enabled = !NetworkManager.Instance.IsSecondPlayerConnected;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
