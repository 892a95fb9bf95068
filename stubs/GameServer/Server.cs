// Stand-in for the game's servers: a plain HTTP server on 127.0.0.1 answering what the game sends to its game server
// (decontr.ashx), its content server (packs.xml, news.xml), its time service and its friend centre. Accounts, profiles,
// users and messages live in memory. Written from the game's calls, not a rebuild.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		readonly TcpListener listener;
		readonly string dataFolder;
		readonly Accounts accounts = new Accounts();
		readonly FriendCentre friendCentre = new FriendCentre();
		readonly object sync = new object();

		/// <summary>Port 0 takes a free one.</summary>
		public Server(int port = 0, string dataFolder = null)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			this.dataFolder = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data");
		}

		public string Url
		{
			get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			Task.Run(Accept);
		}

		public void Stop()
		{
			listener.Stop();
		}

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string[] request = ReadLine(stream).Split(' ');
					int length = 0;
					string header;
					while ((header = ReadLine(stream)).Length > 0)
					{
						if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
							length = int.Parse(header.Substring(15).Trim());
					}
					byte[] body = new byte[length];
					for (int read = 0; read < length; )
						read += stream.Read(body, read, length - read);

					string target = request[1];
					int q = target.IndexOf('?');
					string path = q < 0 ? target : target.Substring(0, q);
					Dictionary<string, string> query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));
					string reply;
					lock (sync)
					{
						reply = Answer(path, query, Encoding.UTF8.GetString(body));
					}
					byte[] content = Encoding.UTF8.GetBytes(reply ?? "not found");
					string head = "HTTP/1.1 " + (reply == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
						+ content.Length + "\r\nConnection: close\r\n\r\n";
					stream.Write(Encoding.ASCII.GetBytes(head));
					stream.Write(content);
				}
				catch (Exception e)
				{
					Console.WriteLine("Game server stand-in: " + e.Message);
				}
			}
		}

		string Answer(string path, Dictionary<string, string> query, string body)
		{
			if (path == "/decontr.ashx")
				return accounts.Answer(Get(query, "cc"), query, body);
			if (path == "/packs.xml" || path == "/news.xml")
				return File.ReadAllText(Path.Combine(dataFolder, path.Substring(1)));
			if (path == "/TournamentService.svc/Tournament/GetServerUtcDateTimeTicks")
				return DateTime.UtcNow.Ticks.ToString();
			if (path.StartsWith("/User/") || path.StartsWith("/Message/"))
				return friendCentre.Answer(path.Substring(1), query);
			return null;
		}

		internal static string Get(Dictionary<string, string> query, string name)
		{
			string value;
			return query.TryGetValue(name, out value) ? value : "";
		}

		static Dictionary<string, string> ParseQuery(string text)
		{
			Dictionary<string, string> query = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq < 0)
					query[Uri.UnescapeDataString(pair)] = "";
				else
					query[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			return query;
		}

		static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
			{
				if (b != '\r')
					line.Append((char)b);
			}
			return line.ToString();
		}
	}
}
