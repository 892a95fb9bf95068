/*
 * Debug button that adds an Apache helicopter to the mission on click.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/ButtonAddHelicopter")]
public class ButtonAddHelicopter : MonoBehaviour {

	void OnClick () {
		MissionManager.AddHelicopter(UnitName.Apache);
	}
}
