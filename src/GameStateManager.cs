using System;

/// <summary>
/// The game's state machine; each state change also sets the game clock.
/// </summary>
public static class GameStateManager
{
	/// <summary>
	/// Clock scale while weapons are switched or an aircraft target is chosen.
	/// </summary>
	public const float SlowMotionScale = 0.25f;

	public static event Action OnGameStateChanged;

	public static GameState CurrentState { get; private set; }

	public static GameState PreviousState { get; private set; }

	public static void ChangeGameState(GameState state)
	{
		bool networkLevel = GameContent.Instance != null && GameContent.Instance.CurrentLevel == Level.Level0_Network;
		if (state == GameState.InGame && networkLevel)
			state = GameState.InNetworkGame;

		PreviousState = CurrentState;
		CurrentState = state;

		switch (state)
		{
			case GameState.SwitchingWeapons:
			case GameState.AircraftTargetingMode:
				TimeManager.SlowTime(SlowMotionScale);
				break;
			case GameState.OnPause:
			case GameState.ActivePause:
				// The network game runs on while a player is paused.
				if (networkLevel)
					TimeManager.IncreaseTime(1);
				else
					TimeManager.StopTime();
				break;
			default:
				TimeManager.IncreaseTime(1);
				break;
		}

		if (OnGameStateChanged != null)
			OnGameStateChanged();
	}
}
