// Stand-in for the game's servers: starts the server on 127.0.0.1 (--port N, 8085 by default; --data DIR for packs.xml and news.xml).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8085;
			string data = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if (args[i] == "--data")
					data = args[i + 1];
			}
			Server server = new Server(port, data);
			server.Start();
			Console.WriteLine("Game server stand-in on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
