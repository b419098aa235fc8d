// Stand-in for the game's server (not rebuilt): an HTTP server on 127.0.0.1, see GameServer.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Server
{
	public static class Program
	{
		/// <summary>
		/// Serves on the port of the setting GAME_SERVER_URL (default 8080) until the process is ended; stdin is not read,
		/// so it runs in the background as well.
		/// </summary>
		public static void Main(string[] args)
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
			using (GameServer server = Start(new Uri(url).Port))
			{
				Console.WriteLine("game server stand-in at " + server.base_url);
				Thread.Sleep(Timeout.Infinite);
			}
		}

		/// <summary>
		/// Starts a server in this process (for tests); port 0 takes a free port.
		/// </summary>
		public static GameServer Start(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			return new GameServer(port);
		}
	}
}
