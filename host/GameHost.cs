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
			new SceneSetup("Menu", "Scenes/Menu/GameContent", "Scenes/Menu/MainCamera", "Scenes/Menu/AudioManager", "Scenes/Menu/InputManager", "Scenes/Menu/ProfileManager", "Scenes/Menu/UICamera", "Scenes/Menu/NetworkManager", "Scenes/Menu/WeaponManager", "Scenes/Menu/InApp", "Scenes/Menu/PackageCostUpdate", "Scenes/Menu/DailyBonus", "Scenes/Menu/LoginFormControl", "Scenes/Menu/PocketChange"),
			new SceneSetup("Level0", "Scenes/Level0/Sun", "Scenes/Level0/Terrain", "Scenes/Level0/GameViewCamera", "Scenes/Level0/Tonnel", "Scenes/Level0/WeaponManager", "Scenes/Level0/GameContent", "Scenes/Level0/MissionManager", "Scenes/Level0/Radar", "Prefabs/UI/Helpers/LifeBars"),
			new SceneSetup("Level1", "Scenes/Level0/Sun", "Scenes/Level0/Terrain", "Scenes/Level0/GameViewCamera", "Scenes/Level0/Tonnel", "Scenes/Level0/WeaponManager", "Scenes/Level1/GameContent", "Scenes/Level1/MissionManager", "Scenes/Level0/Radar", "Prefabs/UI/Helpers/LifeBars"),
			new SceneSetup("Level2"),
			new SceneSetup("Level0_Network", "Scenes/Level0/Sun", "Scenes/Level0/Terrain", "Scenes/Level0/GameViewCamera", "Scenes/Level0/Tonnel", "Scenes/Level0/WeaponManager", "Scenes/Level0_Network/GameContent", "Scenes/Level0/MissionManager", "Scenes/Level0/Radar", "Prefabs/UI/Helpers/LifeBars"),
			new SceneSetup("Level0_Education", "Scenes/Level0/Sun", "Scenes/Level0/Terrain", "Scenes/Level0/GameViewCamera", "Scenes/Level0/Tonnel", "Scenes/Level0/WeaponManager", "Scenes/Level0/GameContent", "Scenes/Level0_Education/MissionManager", "Scenes/Level0_Education/TrainingManager", "Scenes/Level0/Radar", "Prefabs/UI/Helpers/LifeBars")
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
