using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

namespace Game.Tests.ShopGacha
{
	// The game system as the Boot scene makes it, a user logged in on the server stand-in, and the gems and
	// items that the user holds.
	sealed class ShopGachaScene : IDisposable
	{
		public const int kGem = 70100003;			// ジェム(合計)
		public const int kFreeGem = 70100001;
		public const int kPayGem = 70100002;
		public const int kFriendPoint = 70600001;
		public const int kMedal = 70800001;

		public readonly Server.GameServer server_;
		public readonly GameSystem game_system_;

		public ShopGachaScene()
		{
			EngineLoop.Reset();
			// The game system as the Boot scene makes it. Boot goes on to the Init scene, which is left empty here, so
			// the game's start stops there and the test's own screen stays.
			Player.Boot.Start();
			UnityEngine.SceneManagement.SceneManager.sceneRoots.Remove("Init");
			Session.Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Init" && GameSystem.instance.scene_ctrl.isScene());
			game_system_ = GameSystem.instance;
			// the pool of menu objects, which the game-system prefab holds
			game_system_.pool_system.CreateTag("Menu");
			server_ = Server.Program.Start();
			WebConfig.SERVER_PATH = server_.base_url;

			// the version check of the Init scene, which gives the game and resource URLs
			var version = new getGameVersionAPI();
			version.Request();
			Session.Wait(() => version.is_end);
			var create = new createUserAPI();
			create.uuid = Guid.NewGuid().ToString();
			create.Request("player");
			Session.Wait(() => create.is_end);
			var login = new loginAPI();
			login.auth_id = user_param.auth_id;
			login.Request();
			Session.Wait(() => login.is_end);
			Session.PastTheTutorial();
		}

		public UserParam user_param { get { return game_system_.data_system.user_param; } }

		/// The user holds free gems (no paid ones), no friend points or medals, and the given items.
		public void Hold(int free_gem, params (int id, int count)[] items)
		{
			user_param.free_gem = free_gem;
			user_param.pay_gem = 0;
			SetItem(kFreeGem, free_gem);
			SetItem(kPayGem, 0);
			SetItem(kGem, free_gem);
			SetItem(kFriendPoint, 0);
			SetItem(kMedal, 0);
			foreach (var (id, count) in items) SetItem(id, count);
		}

		void SetItem(int id, int count)
		{
			UserItemParam item = user_param.get_item_data(id);
			if (item == null)
			{
				item = new UserItemParam { id = id };
				user_param.item_list.Add(item);
			}
			item.item_count = count;
		}

		/// The master data of items, as the game's dictionary holds it.
		public void MasterItems(params int[] ids)
		{
			foreach (int id in ids) game_system_.data_system.dictionary_data_system.item.param.list_.Add(new DicItem { item_id = id, id = id, icon_id = 1 });
		}

		/// The menu's Lua state machine over the prefab: each state name that the prefab hands on (NextState) is
		/// passed to the state script's NextCallback, which here notes it in the list returned.
		public static List<string> States(MenuPrefabBase prefab)
		{
			var states = new List<string>();
			var machine_object = new GameObject("StateMachine");
			var lua = EngineLoop.MakeComponent<LuaCallScriptController>(machine_object);
			lua.loader_ = EngineLoop.MakeComponent<MenuLuaScriptLoader>(machine_object);
			lua.loader_.lua_list_.Add(new MenuLuaData { name = "state", text = "local note = require 'note' return { NextCallback = function(name) note(name) end }" });
			lua.AddLib("note", l => { l.PushCSharpFunction(call => { states.Add(call.ToString(1)); return 0; }); return 1; });
			lua.AddMethod("NextCallback");
			lua.LoadScript("state");
			var machine = EngineLoop.MakeComponent<MenuStateController>(machine_object);
			machine.SetLuaController(lua);
			prefab.SetStateController(machine);
			return states;
		}

		public void Dispose()
		{
			server_.Dispose();
			EngineLoop.Reset();
		}
	}
}
