// Stand-in for the game's server (not rebuilt): an HTTP server on 127.0.0.1, see GameServer, and beside it the account site
// that an account transfer signs in with, see AccountSite.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Server
{
	public static class Program
	{
		/// <summary>
		/// Serves on the port of the setting GAME_SERVER_URL (default 8080), and the account site on the port of the setting
		/// ACCOUNT_SITE_URL (default 8081), until the process is ended; stdin is not read, so it runs in the background as well.
		/// </summary>
		public static void Main(string[] args)
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
			string account_url = Environment.GetEnvironmentVariable("ACCOUNT_SITE_URL") ?? "http://127.0.0.1:8081/";
			using (GameServer server = Start(new Uri(url).Port))
			using (AccountSite site = StartAccountSite(server, new Uri(account_url).Port))
			{
				Console.WriteLine("game server stand-in at " + server.base_url + ", account site at " + site.base_url);
				Thread.Sleep(Timeout.Infinite);
			}
		}

		/// <summary>
		/// Starts a server in this process (for tests); port 0 takes a free port.
		/// </summary>
		public static GameServer Start(int port = 0)
		{
			return new GameServer(port == 0 ? FreePort() : port);
		}

		/// <summary>
		/// Starts the account site beside the server, whose game version names it to the game (for tests too; port 0 takes a
		/// free port).
		/// </summary>
		public static AccountSite StartAccountSite(GameServer server, int port = 0)
		{
			var site = new AccountSite(port == 0 ? FreePort() : port);
			server.aterm_url = site.base_url;
			return site;
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
