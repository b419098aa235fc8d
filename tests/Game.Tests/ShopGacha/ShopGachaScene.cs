using System;
using UnityEngine;
using WebClient;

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
			Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Init" && GameSystem.instance.scene_ctrl.isScene());
			game_system_ = GameSystem.instance;
			// the pool of menu objects, which the game-system prefab holds
			game_system_.pool_system.CreateTag("Menu");
			server_ = Server.Program.Start();
			WebConfig.SERVER_PATH = server_.base_url;

			// the version check of the Init scene, which gives the game and resource URLs
			var version = new getGameVersionAPI();
			version.Request();
			Wait(() => version.is_end);
			var create = new createUserAPI();
			create.uuid = Guid.NewGuid().ToString();
			create.Request("player");
			Wait(() => create.is_end);
			var login = new loginAPI();
			login.auth_id = user_param.auth_id;
			login.Request();
			Wait(() => login.is_end);
			// a player who has played the newbie tutorial through
			game_system_.tutorial_system.newbie_tutorial_flag = GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_END;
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

		public static void Wait(Func<bool> done, int max_frames = 600)
		{
			if (!EngineLoop.RunUntil(done, max_frames)) throw new TimeoutException("still waiting after " + max_frames + " frames");
		}

		public void Dispose()
		{
			server_.Dispose();
			EngineLoop.Reset();
		}
	}
}
