using UnityEngine;
using Xunit;

public class GameStateTests
{
	static GameContent AddGameContent()
	{
		GameObject go = new GameObject("GameContent");
		go.SetActive(false);
		go.AddComponent<GameContent>().TurretPlaces = new GameObject("TurretPlaces").transform;
		go.SetActive(true);
		return go.GetComponent<GameContent>();
	}

	[Fact]
	public void StateChangeDrivesTheGameClock()
	{
		GameBoot.Start();

		GameStateManager.ChangeGameState(GameState.InGame);
		Engine.Step();
		Assert.True(global::Time.deltaTime > 0);

		GameStateManager.ChangeGameState(GameState.SwitchingWeapons);
		Assert.InRange(global::Time.timeScale, 0.01f, 0.99f);
		GameStateManager.ChangeGameState(GameState.OnPause);
		Assert.Equal(0f, global::Time.timeScale);
		GameStateManager.ChangeGameState(GameState.InGame);
		Assert.Equal(1f, global::Time.timeScale);
		Assert.Equal(GameState.OnPause, GameStateManager.PreviousState);
	}

	[Fact]
	public void LevelSceneWaitsForThePlayerAndTheNetworkGameRunsOnInPause()
	{
		GameBoot.Start();
		Application.LoadLevel((int)Level.Level0_Network);
		Engine.Step();
		AddGameContent();
		Assert.Equal(GameState.LoadingLevelInProgress, GameStateManager.CurrentState);
		Engine.Step();
		Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);

		GameStateManager.ChangeGameState(GameState.InGame);
		Assert.Equal(GameState.InNetworkGame, GameStateManager.CurrentState);
		GameStateManager.ChangeGameState(GameState.OnPause);
		Assert.Equal(1f, global::Time.timeScale);
	}
}
