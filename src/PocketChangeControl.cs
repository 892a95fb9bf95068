using UnityEngine;

/// <summary>
/// The platform's rewards control; the one registered in instance serves PocketChange.
/// </summary>
public abstract class PocketChangeControl : MonoBehaviour
{
	public static PocketChangeControl instance;

	public abstract void OpenShop();

	public abstract void DisplayNotification();

	public abstract void GrantReward(string id, int count);
}
