/*
 * Empty behaviour; Start and Update do nothing.
 */
using UnityEngine;

public class ButtonEdit : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
