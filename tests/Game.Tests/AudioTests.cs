using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
	static string[] Playing()
	{
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name).ToArray();
	}

	// The menu plays its music; in a level the game state starts the level's music, and a pause holds it.
	[Fact]
	public void MusicFollowsTheGameState()
	{
		GameBoot.Start();
		Engine.Run(3);
		Assert.Contains("menu", Playing());

		Application.LoadLevel((int)Level.Level1);
		Engine.Run(3);
		GameStateManager.ChangeGameState(GameState.InGame);
		Engine.Step();
		Assert.Contains("Background_lvl2", Playing());
		Assert.DoesNotContain("menu", Playing());

		GameStateManager.ChangeGameState(GameState.OnPause);
		Engine.Step();
		Assert.DoesNotContain("Background_lvl2", Playing());
		GameStateManager.ChangeGameState(GameState.InGame);
		Engine.Step();
		Assert.Contains("Background_lvl2", Playing());
	}
}
