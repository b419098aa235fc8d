using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient;
using Xunit;

namespace Game.Tests.HomeTitle
{
	// The game system as the Boot scene makes it, against the server stand-in in this process.
	sealed class HomeTitleSession : IDisposable
	{
		public readonly Server.GameServer server;

		public HomeTitleSession()
		{
			EngineLoop.Reset();
			server = Server.Program.Start();
			WebConfig.SERVER_PATH = server.base_url;
			Player.Boot.MakeGameSystem();
			EngineLoop.RunFrame();
			// as the game version's answer gives it: the server stand-in hosts the resources and the web pages' place too
			game.data_system.resource_url = server.base_url;
			game.data_system.info_url = server.base_url;
		}

		public static GameSystem game { get { return GameSystem.instance; } }
		public static UserParam user { get { return game.data_system.user_param; } }

		/// Runs frames until done() holds, as EngineLoop.RunUntil does; the game's file thread and the server work in real
		/// time beside the frames (which don't sleep), so every hundred frames they are given a millisecond, 10 s in all.
		public static bool RunUntil(Func<bool> done)
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 1; !done(); ++i)
			{
				if (watch.Elapsed.TotalSeconds > 10) return false;
				EngineLoop.RunFrame();
				if (i % 100 == 0) Thread.Sleep(1);
			}
			return true;
		}

		/// A new player under that name, signed in through the game's own create-user and login calls.
		public static void SignIn(string name)
		{
			var create = new createUserAPI { uuid = Guid.NewGuid().ToString() };
			create.Request(name);
			Assert.True(RunUntil(() => create.is_end));
			LogIn();
		}

		public static void LogIn()
		{
			var login = new loginAPI { auth_id = user.auth_id };
			login.Request();
			Assert.True(RunUntil(() => login.is_end));
			Assert.False(login.is_error);
		}

		static MenuCommonPopup open_popup
		{
			get { return UnityEngine.Object.FindObjectsOfType<MenuCommonPopup>().FirstOrDefault(p => p.is_open); }
		}

		/// Waits for the popup system's popup and presses its OK button, as a touch on it would.
		public static void PressPopupOk()
		{
			Assert.True(RunUntil(() => open_popup != null));
			open_popup.PushOkButton();
		}

		/// The Title scene as the game loads it (the Player's scene table makes and joins it), started.
		public static TitleStateCtrl TitleScene()
		{
			Player.Boot.MakeScenes();
			SceneManager.LoadScene("Title");
			EngineLoop.RunFrame();
			return UnityEngine.Object.FindObjectOfType<TitleStateCtrl>();
		}

		/// What the player's `press NAME` does: a touch on the active object of that name, then a frame.
		public static void Press(string name)
		{
			GameObject target = GameObject.Find(name);
			Assert.True(target != null, "no active object named " + name);
			UICamera.Click(target);
			EngineLoop.RunFrame();
		}

		/// The game's next call is answered with this response, as the game's server would send it with data that
		/// the server stand-in does not hold (it invents none); the calls after it go to the stand-in again.
		public static IDisposable AnswerNext(string response)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			string answer = new WebClient.Encryption().EncodeRJ128(user.api_key, user.api_vi, "{\"response\":" + response + ",\"error\":null}");
			string server_path = WebConfig.SERVER_PATH;
			new Thread(() =>
			{
				try { listener.GetContext().Response.Close(Encoding.UTF8.GetBytes(answer), false); }
				catch (HttpListenerException) {}
			}) { IsBackground = true }.Start();
			WebConfig.SERVER_PATH = url;
			return new Restore(() => { WebConfig.SERVER_PATH = server_path; listener.Close(); });
		}

		sealed class Restore : IDisposable
		{
			readonly Action restore_;
			public Restore(Action restore) { restore_ = restore; }
			public void Dispose() { restore_(); }
		}

		public void Dispose()
		{
			server.Dispose();
			EngineLoop.Reset();
		}
	}
}
