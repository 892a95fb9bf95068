/*
 * State changes set Time.timeScale, a network level scene moves from loading to waiting for the
 * player and keeps running when paused, and a stage handed to LoadStage starts once its level has
 * loaded.
 */
using UnityEngine;
using Xunit;

public class GameStateTests
{
	/// <summary>
	/// TurretPlaces is set while the object is inactive, so it is present when the component
	/// becomes active.
	/// </summary>
	static GameContent AddGameContent()
	{
		GameObject go = new GameObject("GameContent");
		go.SetActive(false);
		go.AddComponent<GameContent>().TurretPlaces = new GameObject("TurretPlaces").transform;
		go.SetActive(true);
		return go.GetComponent<GameContent>();
	}

	/// <summary>
	/// The host's menu with a new profile
	/// </summary>
	internal static void Menu()
	{
		GameBoot.Start();
		Assert.True(ProfileManager.CreateNewProfile("player", true));
	}

	[Fact]
	public void StateChangeDrivesTheGameClock()
	{
		Menu();

		GameStateManager.ChangeGameState(GameState.InGame);
		Engine.Step();
		// A step in game advances time. Slowing for a weapon switch keeps the scale between 0.01
		// and 0.99, pause stops it, and resuming restores 1 and records the pause as the previous
		// state.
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
		// With the content added after the first frame, the state is still loading; the next frame
		// waits for the player.
		Assert.Equal(GameState.LoadingLevelInProgress, GameStateManager.CurrentState);
		Engine.Step();
		Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);

		GameStateManager.ChangeGameState(GameState.InGame);
		Assert.Equal(GameState.InNetworkGame, GameStateManager.CurrentState);
		GameStateManager.ChangeGameState(GameState.OnPause);
		Assert.Equal(1f, global::Time.timeScale);
	}

	[Fact]
	public void StageParkedByLoadStageStartsOnceInTheLevelAndNothingLogsAnError()
	{
		Menu();
		StageInformation stage = MissionManager.AllMissions[0].SurvivalStages[0];
		int inited = 0;
		// Counts OnStageInited calls. LoadStage alone inits nothing: the stage waits in
		// DelayLoadStageInfo until level 0 has loaded.
		System.Action onInited = () => inited++;
		MissionManager.OnStageInited += onInited;
		try
		{
			MissionManager.LoadStage(stage);
			Assert.Equal(0, inited);
			Engine.Run(3);
			Assert.Equal((int)Level.Level0, Application.loadedLevel);
			Assert.Equal(1, inited);
			Assert.Same(stage, MissionManager.CurrentStageInfo);
			Assert.Null(MissionManager.DelayLoadStageInfo);
			Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);
			Assert.Equal(0, Debug.errorCount);
		}
		finally
		{
			// Without this, the static event would keep the handler.
			MissionManager.OnStageInited -= onInited;
		}
	}
}
