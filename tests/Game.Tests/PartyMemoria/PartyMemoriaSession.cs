using System;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	// The game as the Boot scene starts it, and a player signed in to the server stand-in through the game's own
	// create-user and login calls.
	sealed class PartyMemoriaSession : IDisposable
	{
		public readonly Server.GameServer server;

		public PartyMemoriaSession()
		{
			EngineLoop.Reset();
			server = Server.Program.Start();
			WebConfig.SERVER_PATH = server.base_url;
			Player.Boot.Start();
			// the game waits on its title screen for a touch; a screen made before that would go with the title's scene
			// load, or have its buttons' state changed by the title's start
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 600));
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleStateCtrl>()?.Machine?.CurrentState is TitleStateCtrl.TitlePlayState, 900));
			// the menus' pool, which the game-system prefab's pool system holds
			GameSystem.instance.pool_system.CreateTag("Menu");

			var create = new createUserAPI { uuid = Guid.NewGuid().ToString() };
			create.Request("player");
			Assert.True(EngineLoop.RunUntil(() => create.is_end, 300));
			var login = new loginAPI { auth_id = user.auth_id };
			login.Request();
			Assert.True(EngineLoop.RunUntil(() => login.is_end, 300));
			Assert.False(login.is_error);
		}

		public static UserParam user { get { return GameSystem.instance.data_system.user_param; } }

		/// Master data, as the game takes it from the server's dictionary.
		public static void Master(WebClient.Struct.AllDictionary dictionary)
		{
			GameSystem.instance.data_system.dictionary_data_system.SetDictionary(new WebClient.API.master.getDictionaryResponse { dictionary = dictionary });
		}

		/// Texts of the given keys (each its own key as text), as the game's text bundle holds them.
		public static void Texts(params string[] keys)
		{
			var texts = ScriptableObject.CreateInstance<TextManager.TextDataObj>();
			texts.name = "party_memoria";
			foreach (string key in keys) texts.list_.Add(new TextManager.TextData { key = key, text = key });
			var bundle = new AssetsDataLoad.AssetsData();
			bundle.assets_list.Add(texts);
			GameSystem.instance.text_manager.SetTextData(bundle, new[] { texts.name });
		}

		/// What the server stand-in keeps of the player's last set_X call, as its get_X answers it.
		public JsonElement Stored(string get_path)
		{
			var job = new HttpJobParam(server.base_url + get_path, null);
			job.addPostParam("session_id", user.session_id);
			job.setPostParameter();
			job.SetEncryptRequestParam();
			using (var www = new WWW(job.url_, job.form_))
			{
				while (!www.isDone) Thread.Sleep(1);
				string text = new WebClient.Encryption().DecryptRJ128(user.api_key, WebConfig.DUMMY_MODE, Convert.FromBase64String(www.text));
				return JsonDocument.Parse(text).RootElement.GetProperty("response");
			}
		}

		/// A serialized field as the scene or prefab would set it.
		public static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}

		public static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		public void Dispose()
		{
			server.Dispose();
			EngineLoop.Reset();
		}
	}
}
