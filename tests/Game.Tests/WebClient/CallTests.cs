using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient;
using WebClient.API;
using WebClient.Struct;
using Xunit;

// (not Game.Tests.WebClient: that namespace would hide the game's WebClient namespace from every test in Game.Tests)
namespace Game.Tests.WebClientCalls
{
	// The client's calls go out through the game's own wrappers, HttpRequest and WWW to the server stand-in, and come back
	// through its answer handling. Each test starts a new engine, game system and server.
	public class CallTests : IDisposable
	{
		readonly Server.GameServer server_;

		public CallTests()
		{
			EngineLoop.Reset();
			server_ = Server.Program.Start();
			WebConfig.SERVER_PATH = server_.base_url;
			Player.Boot.Start();
		}

		public void Dispose()
		{
			server_.Dispose();
			EngineLoop.Reset();
		}

		static UserParam user { get { return GameSystem.instance.data_system.user_param; } }

		/// <summary>
		/// A new user, then its login through loginAPI, which keeps the session and the key in the user's data.
		/// </summary>
		static loginAPI CreateUserAndLogin(string name)
		{
			var create = new WebClient.API.user.createUserAPI();
			WebClient.API.user.createUserResponse created = null;
			create.success_handler = res => created = res;
			create.Request("uuid-" + name, name, 0, "1.0", "term");
			Assert.True(EngineLoop.RunUntil(() => created != null, 100));

			var login = new loginAPI { auth_id = created.auth_id, app_version = "1.0" };
			login.Request();
			Assert.True(EngineLoop.RunUntil(() => login.is_end, 100));
			return login;
		}

		[Fact]
		public void CreateUserAndLoginKeepTheSessionAndKey()
		{
			loginAPI login = CreateUserAndLogin("alice");

			Assert.False(login.is_error);
			Assert.False(string.IsNullOrEmpty(login.response.session_id));
			Assert.Equal(login.response.session_id, user.session_id);
			Assert.Equal(login.response.encryption_key, user.api_key);
		}

		[Fact]
		public void SessionCallAnswerIsReadWithTheLoginKey()
		{
			CreateUserAndLogin("bob");

			var api = new WebClient.API.user.getUserDataAPI();
			WebClient.API.user.getUserDataResponse answer = null;
			api.success_handler = res => answer = res;
			api.Request(user.session_id);
			Assert.True(EngineLoop.RunUntil(() => answer != null, 100));

			// the name comes back only when the answer was decrypted with the key that login gave
			Assert.Equal("bob", answer.user_data.user_info.name);
		}

		[Fact]
		public void LoginOfAnUnknownUserEndsInError()
		{
			var login = new loginAPI { auth_id = "nobody", app_version = "1.0" };
			login.Request();
			PopupSystem popup = GameSystem.instance.popup_system;
			Assert.True(EngineLoop.RunUntil(() => popup.is_popup_open, 100));

			// the server's message is shown, and the call ends in error once the player closes it
			Assert.Equal("No such user.", popup.param_.popup_fixed_text_);
			Assert.False(login.is_end);
			popup.param_.ok_call_back_();
			Assert.True(EngineLoop.RunUntil(() => login.is_end, 100));
			Assert.True(login.is_error);
			Assert.Equal(string.Empty, user.session_id);
		}

		/// <summary>
		/// Every request class goes out through its wrapper's own Request, with empty arguments but the user's session and
		/// auth id, and comes back parsed to the wrapper's success handler; the server may refuse those that name an account,
		/// a code, a party preset, a memoria, a present or a product. Login (a new session) and the server's error triggers (debug/cause_*) have their own tests.
		/// </summary>
		[Fact]
		public void EveryApiCallComesBackToItsSuccessHandler()
		{
			string auth_id = CreateUserAndLogin("dave").auth_id;
			var own = new Dictionary<string, object> { ["auth_id"] = auth_id, ["session_id"] = user.session_id };
			var refused = new[] { "user/inherit", "follow/find_user", "follow/add_user", "follow/release_user", "user/get_user_info", "quest/set_party", "quest/set_party_speedrun",
				"memoria/powerup", "memoria/evolution", "memoria/skill_level", "memoria/awake", "memoria/set_favorite", "character/send_present", "shop/recover_item" };
			Func<Type, bool> apart = t => t.Namespace == "WebClient.API.debug" && t.Name.StartsWith("cause")
				|| t.Namespace == "WebClient.API.user" && t.Name.StartsWith("login");
			Type[] types = typeof(ApiRequestBase).Assembly.GetTypes();
			var sent = new List<ApiRequestBase>();
			var wrong = new List<string>();
			MethodInfo send = typeof(CallTests).GetMethod(nameof(Send), BindingFlags.NonPublic | BindingFlags.Static);
			foreach (Type type in types.Where(t => t.BaseType is { IsGenericType: true } && t.BaseType.GetGenericTypeDefinition() == typeof(AppAPIRequest<>)
				&& !apart(t)))
				foreach (MethodInfo request in type.GetMethods().Where(m => m.Name == "Request" && m.DeclaringType == type))
				{
					var outcome = (string)send.MakeGenericMethod(type.BaseType.GetGenericArguments()[0])
						.Invoke(null, new[] { Activator.CreateInstance(type), request, own, sent });
					if (outcome != null && !refused.Contains(sent[^1].Path)) wrong.Add(sent[^1].Path + ": " + outcome);
				}

			Assert.Empty(wrong);
			Assert.Equal(types.Where(t => t.IsSubclassOf(typeof(ApiRequestBase)) && !apart(t)).OrderBy(t => t.FullName),
				sent.Select(a => a.GetType()).OrderBy(t => t.FullName));
		}

		// sends one call; null when its answer reached the success handler, else what did
		static string Send<RES>(AppAPIRequest<RES> api, MethodInfo request, Dictionary<string, object> own, List<ApiRequestBase> sent)
			where RES : ApiStructBase
		{
			RES answer = null;
			ErrorClass error = null;
			api.success_handler = res => answer = res;
			api.failure_handler = e => error = e;
			request.Invoke(api, request.GetParameters().Select(p => own.GetValueOrDefault(p.Name)
				?? (p.ParameterType == typeof(string) ? string.Empty : Activator.CreateInstance(p.ParameterType))).ToArray());
			FieldInfo api_ = typeof(APIRequest<RES>).GetField("api_", BindingFlags.NonPublic | BindingFlags.Instance);
			sent.Add((ApiRequestBase)api_.GetValue(api));
			EngineLoop.RunUntil(() => answer != null || error != null, 100);
			return answer != null ? null : error != null ? error.message : "no answer";
		}

		[Fact]
		public void ServerRetryErrorIsSentAgainOrHandedToTheCaller()
		{
			CreateUserAndLogin("carol");

			var api = new WebClient.API.debug.causeFailedAPI();
			ErrorClass failed = null;
			api.failure_handler = e => failed = e;
			api.Request(user.session_id);
			PopupSystem popup = GameSystem.instance.popup_system;
			Assert.True(EngineLoop.RunUntil(() => popup.is_popup_open, 100));

			Assert.Equal(PopupMode.ErrorSelect, popup.param_.popup_mode_);
			Assert.Equal("common_API_failed", popup.param_.header_text_key_);
			// OK sends the same request again, which the server fails again
			PopupParam first = popup.param_;
			first.ok_call_back_();
			Assert.True(EngineLoop.RunUntil(() => popup.is_popup_open && popup.param_ != first, 100));
			// declining the retry hands the error to the caller
			popup.param_.no_call_back_();
			Assert.True(EngineLoop.RunUntil(() => failed != null, 100));
			Assert.Equal(3, failed.command);
		}

		/// <summary>
		/// Maintenance goes the restart's way: the server's message in the popup whose OK goes back to the title.
		/// </summary>
		[Fact]
		public void MaintenanceErrorGoesBackToTheTitle()
		{
			CreateUserAndLogin("erin");

			new WebClient.API.debug.causeMaintenanceAPI().Request(user.session_id);
			PopupSystem popup = GameSystem.instance.popup_system;
			Assert.True(EngineLoop.RunUntil(() => popup.is_popup_open, 100));

			Assert.Equal("common_go_title", popup.param_.header_text_key_);
			Assert.Equal("Error caused by debug/cause_maintenance.", popup.param_.popup_fixed_text_);
			Assert.NotEqual("Init", SceneManager.GetActiveScene().name);
			popup.param_.ok_call_back_();
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Init", 300));
		}

		/// <summary>
		/// A session that the server does not know (as after the server restarted) is answered under the key of no
		/// session with the restart command, which the client reads: a screen's call offers the way back to the title.
		/// </summary>
		[Fact]
		public void UnknownSessionGetsTheRestartPopup()
		{
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 100));
			new getUserDataAPI().Request();
			PopupSystem popup = GameSystem.instance.popup_system;
			Assert.True(EngineLoop.RunUntil(() => popup.is_popup_open, 100));

			Assert.Equal("common_go_title", popup.param_.header_text_key_);
			Assert.Equal("The session is no longer valid.", popup.param_.popup_fixed_text_);
		}

		[Fact]
		public void StalledTransferEndsInTimeOut()
		{
			var silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			try
			{
				WebConfig.SERVER_PATH = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
				HttpJobParam timed_out = null;
				var api = new WebClient.API.system.getGameVersion(
					new WebClient.API.system.getGameVersionRequest("1.0"),
					(res, error) => { }, job => { }, job => timed_out = job);
				api.GetJobParam.timeOut_ = 100;
				api.GetJobParam.retry_ = 0;

				GameSystem.instance.api_manager.AddOrder(api.GetJobParam);
				GameSystem.instance.api_manager.begin();
				Assert.True(EngineLoop.RunUntil(() => timed_out != null, 100));

				Assert.Same(api.GetJobParam, timed_out);
			}
			finally
			{
				silent.Stop();
			}
		}
	}
}
