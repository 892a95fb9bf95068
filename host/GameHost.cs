// The start: does Unity's part for the game and no more. The build settings list the scenes in the
// order of the Level enum, each as its root prefabs under Resources/.
using System.Collections.Generic;
using UnityEngine;

public static class GameHost
{
	public static List<SceneSetup> BuildSettings()
	{
		return new List<SceneSetup>
		{
			new SceneSetup("Menu"),
			new SceneSetup("Level0"),
			new SceneSetup("Level1"),
			new SceneSetup("Level2"),
			new SceneSetup("Level0_Network"),
			new SceneSetup("Level0_Education")
		};
	}

	/// <summary>
	/// server: the game servers' stand-in ("http://127.0.0.1:8085"), which takes the place of every server address of the game.
	/// </summary>
	public static void Boot(string dataPath, RuntimePlatform platform, string server)
	{
		Engine.Reset();
		ServerConnection.ServerSettings.Address = server;
		Application.persistentDataPath = dataPath;
		Application.platform = platform;
		Engine.Scenes = BuildSettings();
		Engine.Boot();
	}
}
