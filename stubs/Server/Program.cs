// Stand-in for the game's servers: one program on 127.0.0.1 with the game server (TCP 9090) and the HTTP
// services (8080). It runs until it is stopped; what it keeps lives in memory.
using System;
using System.IO;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public const int k_GamePort = 9090;
		public const int k_HttpPort = 8080;

		public static int Main(string[] args)
		{
			Start();
			Console.WriteLine("server: listening on 127.0.0.1:" + k_GamePort + " (game) and 127.0.0.1:" + k_HttpPort + " (http)");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		// Both listeners, once the data tables are read; the returned action stops them.
		public static Action Start()
		{
			foreach (string table in Directory.GetFiles(Path.Combine(Tables.Root, "Data"), "*.txt"))
			{
				Tables.Rows(Path.GetFileNameWithoutExtension(table));
			}
			GameServer game = new GameServer(k_GamePort);
			HttpServices http = new HttpServices(k_HttpPort);
			game.Start();
			http.Start();
			return () =>
			{
				game.Stop();
				http.Stop();
			};
		}
	}
}
