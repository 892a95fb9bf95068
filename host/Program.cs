// Starts the game: host/ run [--frames N] [--data DIR] [--platform Android|IPhonePlayer|WindowsPlayer] [--server URL]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = -1;
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		string server = "http://127.0.0.1:8085";
		// Arguments are read as flag and value pairs. An unknown flag skips its value, and a
		// trailing flag with no value is ignored. A bad number or platform name makes int.Parse or
		// Enum.Parse throw before boot.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--frames")
				frames = int.Parse(args[i + 1]);
			else if (args[i] == "--data")
				data = args[i + 1];
			else if (args[i] == "--platform")
				platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			else if (args[i] == "--server")
				server = args[i + 1];
		}
		Directory.CreateDirectory(data);
		GameHost.Boot(data, platform, server);
		// A negative frame count, the default -1, steps until the engine asks to quit. For
		// example, --frames 3 steps at most three times and --frames 0 not at all.
		for (int frame = 0; (frames < 0 || frame < frames) && !Engine.QuitRequested; frame++)
			Engine.Step();
		Console.WriteLine("Host: stopped after " + UnityEngine.Time.frameCount + " frames in level " + Application.loadedLevelName);
		return 0;
	}
}
