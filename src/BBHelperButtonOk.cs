/*
 * Closes the BBHelper popup when this object is clicked.
 */
using UnityEngine;

public class BBHelperButtonOk : UnityBehaviour {

	void OnClick () 
	{
		BBHelper.Hide();		
	}
}
