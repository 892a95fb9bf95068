using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the host does, on a fresh data folder.
public static class GameBoot
{
	public static string Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Debug.errorCount = 0;
		GameHost.Boot(data, platform);
		return data;
	}
}
