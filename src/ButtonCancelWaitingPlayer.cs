/*
 * Cancels waiting by setting the LevelStartingLoad state and loading scene index 0.
 */
using UnityEngine;

public class ButtonCancelWaitingPlayer : UnityBehaviour {

	void OnClick()
	{
		GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
		Application.LoadLevel(0);
	}
	
	void Start() 
	{
	}
	
	
	void Update() 
	{	
	}
}
