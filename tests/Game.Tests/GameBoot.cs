using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the host does, on a fresh data folder, with the game servers' stand-in on a free loopback port.
public static class GameBoot
{
	static GameServer.Server server;

	public static string ServerUrl
	{
		get
		{
			if (server == null)
			{
				server = new GameServer.Server();
				server.Start();
			}
			return server.Url;
		}
	}

	public static string Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Debug.errorCount = 0;
		GameHost.Boot(data, platform, ServerUrl);
		return data;
	}
}
