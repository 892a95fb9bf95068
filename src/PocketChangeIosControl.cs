/*
 * Acts as the iOS PocketChangeControl: while enabled it claims the shared instance, forwards shop,
 * notification and reward calls to PocketChangeIos, and pauses the game around its interface.
 * pauseInterface saves the current state for resumeInterface to restore.
 */
using UnityEngine;

public class PocketChangeIosControl : PocketChangeControl
{
	protected void Awake()
	{
		if(enabled == true)
			PocketChangeControl.instance = this;

		name = "PocketChangeIosControlObject";
	}
	
	void OnDestroy()
	{
		// Clears the shared instance only if it still points here, so a newer instance survives.
		if(PocketChangeControl.instance == this)
			PocketChangeControl.instance = null;
	}
	
	public override void OpenShop()
	{
		PocketChangeIos.OpenShop();
	}
	
	public override void DisplayNotification()
	{
		PocketChangeIos.DisplayNotification();
	}
	
	public override void GrantReward(string id, int count)
	{
		PocketChangeIos.GrantReward(id, count);
	}

	static GameState prevState = GameState.Unknown;

	public void pauseInterface()
	{
		if(GameStateManager.CurrentState == GameState.StageComplete || GameStateManager.CurrentState == GameState.ActivePause)
			return;
		
		prevState = GameStateManager.CurrentState;
		GameStateManager.ChangeGameState(GameState.ActivePause);
		
		GuiManager.LifeBarCameraEnabled = false;
		GuiManager.ShowGUIScreen(GUIScreen.none, false);
	}
	
	public void resumeInterface()
	{
		if(GameStateManager.CurrentState == GameState.StageComplete)
			return;
		
		GuiManager.HistoryBack();
		// Restores the state saved by the last pause, or Unknown if no pause has run.
		GameStateManager.ChangeGameState(prevState);
		
		GuiManager.LifeBarCameraEnabled = true;
	}
}
