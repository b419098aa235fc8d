using System.Collections.Generic;
using System.Linq;
using Common.UI;
using UnityEngine;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.ArenaSpeedrun
{
	// The speedrun's screens (Menu_Speedrun_Top: SpeedrunMain and its tower window; Menu_Speedrun_Strategy:
	// StrategyMain and its windows) through the game's own API wrappers against the server stand-in.
	public class SpeedrunTests
	{
		static SpeedrunSystem speedrun { get { return GameSystem.instance.data_system.speedrun_system; } }

		// The speedrun top scene (Menu_Speedrun_Top) of a new player, as the Home's information leaves it (nothing open, the
		// speedrun's first adventure not yet seen): the top plays that adventure (the Quest scene's Adventure), comes back
		// and takes the server's areas (1000001, closed, whose first floor is mission 100000101, and an open one), its
		// buttons on as its fade-in leaves them.
		static SpeedrunTopWindow OpenTop()
		{
			Scenes.MenuData("speedrun_top");
			Session.Texts("speedrun", "top_still_floor", "top_still_remaining");
			HomeInfo();
			Scenes.Load<SpeedrunMain>("Menu_Speedrun_Top");
			Session.Wait(() => speedrun.area_data_list.Count == 4, 1500);
			EngineLoop.RunFrame();
			GameSystem.instance.button_system.state = ButtonState.All;
			return Object.FindObjectOfType<SpeedrunTopWindow>();
		}

		// The Home's information call (the contents' open status, whether the speedrun's first adventure was seen).
		static void HomeInfo()
		{
			var info = new homeGetInfoAPI();
			info.Request();
			Session.Wait(() => info.is_end);
		}

		// A touch on a button of the Player's scene or prefab.
		static void Press(GameObject button)
		{
			UICamera.Click(button);
			EngineLoop.RunFrames(30);
		}

		static void WaitForScene(string scene)
		{
			Session.Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene);
		}

		// The open floor's plate leads to its party (Menu_Party, the speedrun's three teams), whose leader takes a costume
		// and a weapon from their lists (the master data's and the new account's); its start, the cost button, saves the
		// teams (quest/set_party_speedrun) and starts the floor's dungeon (dungeon/start_dungeon): the strategy menu loads.
		[Fact]
		public void OpenFloorLeadsToItsPartyWhoseStartLoadsTheStrategy()
		{
			using (var session = new Session())
			{
				OpenTop();
				// the areas of the answer lie between two empty ends
				Assert.Equal(new[] { -1, 0, 1, -1 }, speedrun.area_data_list.ConvertAll(area => area.status));
				// the first adventure, played on the way in, counts as seen: the Home's next information says so
				HomeInfo();
				Assert.Equal(1, Session.user.new_dungeon_adv_flg);
				Scenes.HomeData();
				SpeedrunDifficultyButton floor = Object.FindObjectsOfType<SpeedrunDifficultyButton>().Single(button => button.index == 2);

				Press(Session.Field<BoxCollider>(floor, "plate_box_collider_").gameObject);
				PartyWindowManager window = null;
				Session.Wait(() => (window = Object.FindObjectOfType<PartyWindowManager>()) != null && Session.Field<List<MenuPartyCharacterWindow>>(window, "character_window_").Count == 4);
				EngineLoop.RunFrames(30);
				Assert.Equal(BattleDataSystem.BATTLE_TYPE.SPEED_RUN, GameSystem.instance.data_system.battle_data_system.battle_type);
				Assert.Equal(100000201, GameSystem.instance.data_system.quest_data_system.mission_id);
				Assert.Equal(3, Object.FindObjectOfType<PartyMain>().party_data_list_.Count);
				MenuPartyCharacterWindow leader = Session.Field<List<MenuPartyCharacterWindow>>(window, "character_window_")[0];
				Press(Session.Field<GameObject>(leader, "empty_icon_"));
				Press(GameObject.Find("CostumeIcon_0"));
				Press(Session.Field<GameObject>(leader, "empty_weapon_"));
				Press(GameObject.Find("WeaponIcon_0"));

				Press(Session.Field<ButtonObj>(Session.Field<CostButton>(window, "cost_button_"), "button_").gameObject);
				WaitForScene("Menu_Speedrun_Strategy");
				var stored = session.Stored("quest/get_party_speedrun").GetProperty("party_preset_data").GetProperty("party")[0].GetProperty("party_data")[0];
				Assert.Equal(leader.memoria_.costume_.instance_id, stored.GetProperty("costume").GetInt64());
				Assert.Equal(100000201, GameSystem.instance.data_system.user_param.last_dungeon_id);
				Assert.Equal(BACKUP_SCENE.STRATEGY, GameSystem.instance.backup_system.battle_backup_system_.backup_battle_param.backup_scene_);
			}
		}

		[Fact]
		public void DifficultyNotYetOpenIsRefusedWithAPopup()
		{
			using (new Session())
			{
				OpenTop();
				// the plate of the server's area, closed, in the tower's list
				SpeedrunDifficultyButton floor = Object.FindObjectsOfType<SpeedrunDifficultyButton>().Single(button => button.index == 1);

				UICamera.Click(Session.Field<BoxCollider>(floor, "plate_box_collider_").gameObject);

				Assert.Equal(BattleDataSystem.BATTLE_TYPE.NORMAL, GameSystem.instance.data_system.battle_data_system.battle_type);
				Assert.Equal(0, GameSystem.instance.data_system.quest_data_system.mission_id);
				Assert.Equal("not_open_dungeon", GameSystem.instance.popup_system.param_.popup_text_key_);
			}
		}

		// The top's episode button opens the tower's character's episodes (10001004's, the server's data file's), set to
		// lead back to the top; the episode's plate plays its story, a speedrun still's, which leads back to the episodes.
		[Fact]
		public void EpisodeOfTheTowerIsOpenedFromTheTopAndLeadsBackToIt()
		{
			using (new Session())
			{
				SpeedrunTopWindow top = OpenTop();
				// the tip that the loading screen shows on leaving the top
				GameSystem.instance.tips_data.param_list.Add(new TipsData.Param { category = 201, weight = 100 });

				Press(Session.Field<Transform>(top, "episode_button_transform_").gameObject);
				WaitForScene("Menu_Episode");

				Assert.Equal("Menu_Speedrun_Top", GameSystem.instance.data_system.menu_system.EpisodeBackSceneName);
				Assert.Equal(10001004, GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id);
				Session.Wait(() => GameObject.Find("Episode250200001") != null);
				Press(GameObject.Find("Episode250200001"));
				AdventureDataSystem adventure = GameSystem.instance.data_system.adventure_data_system;
				Assert.Equal("data/still/Event/still_250200001.event.txt", adventure.adventure_path + adventure.adventure_file);
				WaitForScene("Adventure");
				WaitForScene("Menu_Episode");
			}
		}

		// The top's preset button opens the party for the speedrun's three presets (quest/get_party_speedrun).
		[Fact]
		public void PresetButtonOpensTheSpeedrunsPresets()
		{
			using (new Session())
			{
				SpeedrunTopWindow top = OpenTop();

				Press(Session.Field<Transform>(top, "preset_button_transform_").gameObject);
				WaitForScene("Menu_Party");

				Assert.Equal(BattleDataSystem.BATTLE_TYPE.SPEED_RUN, GameSystem.instance.data_system.battle_data_system.battle_type);
				Session.Wait(() => Object.FindObjectOfType<PartyMain>().preset_data_.Count == 3);
			}
		}

		// The top's album button loads the album.
		[Fact]
		public void AlbumButtonLoadsTheAlbum()
		{
			using (new Session())
			{
				SpeedrunTopWindow top = OpenTop();

				Press(Session.Field<Transform>(top, "album_button_transform_").gameObject);
				WaitForScene("Menu_Album");
			}
		}

		// A floor's enemy button asks the server for its enemies (dungeon/get_enemy_info, none), kept for the area, and
		// shows them in the drop window.
		[Fact]
		public void EnemyButtonShowsTheFloorsEnemiesInTheDropWindow()
		{
			using (new Session())
			{
				OpenTop();
				SpeedrunDifficultyButton floor = Object.FindObjectsOfType<SpeedrunDifficultyButton>().Single(button => button.index == 2);

				Press(floor.transform.Find("EnemyButton").gameObject);

				Session.Wait(() => Object.FindObjectOfType<SpeedrunMain>().enemy_data_list.ContainsKey(speedrun.area_data_list[2].area_id));
				Assert.True(Object.FindObjectOfType<MissionDropWindow>().gameObject.activeInHierarchy);
			}
		}

		// The top's help button replays its guidance (7, the guidance bundle's, doing nothing) to its end.
		[Fact]
		public void HelpButtonReplaysItsGuidance()
		{
			using (new Session())
			{
				SpeedrunTopWindow top = OpenTop();
				GameObject help = Session.Field<Transform>(top, "help_button_parent_").GetComponentInChildren<GuidanceLauncher>().transform.Find("HelpButton").gameObject;

				Press(help);

				// a guidance that the bundle lacks throws in the replay, which leaves it running and the buttons off
				Assert.False(GameSystem.instance.tutorial_system.is_replaying_guidance);
				Assert.Equal(ButtonState.All, GameSystem.instance.button_system.state);
			}
		}

		// The strategy menu's retire window over a floor: a wiped party retires and loses the drops gathered so far;
		// the retire call to the server ends the run.
		[Fact]
		public void WipedPartyRetiresAndLosesTheGatheredDrops()
		{
			using (new Session())
			{
				BattleDataSystem battle = GameSystem.instance.data_system.battle_data_system;
				battle.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
				battle.battle_result.result = BattleDataSystem.BATTLE_RESULT.kDEADPARTY;
				speedrun.get_item_data.Add(new GetItemData { drop_id = 70200001, drop_cnt = 3 });
				speedrun.party_number = 2;
				GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(true);
				var retire = Session.SceneObject<MenuStrategyRetireWindow>("MenuStrategyRetireWindow");
				Session.Animated(retire);
				EngineLoop.RunFrames(5);

				retire.PushRetireButton();
				Session.Wait(() => speedrun.result_type_ != SpeedrunResultType.None);
				Assert.Equal(SpeedrunResultType.Retire, speedrun.result_type_);
				Assert.Empty(speedrun.get_item_data);
				Assert.Equal(0, speedrun.party_number);

				// the "Retire" state of the strategy menu
				var api = Session.SceneObject<MenuSpeedrunRetireAPI>("MenuSpeedrunRetireAPI");
				EngineLoop.RunFrame();
				var call = Session.Field<dungeonRetireAPI>(api, "api_");
				Session.Wait(() => call.is_end);
				Assert.False(call.is_error);
				Assert.False(GameSystem.instance.backup_system.battle_backup_system_.is_speedrun_revenge);
			}
		}

		// The return window as the retire window's prefab and the result screen hold it, with its item icons.
		static Transform ReturnWindowPrefab()
		{
			Transform icon = Session.Prefab<StrategyItemIcon>("Icon", i =>
				Session.SetField(i, "common_icon_", Session.Prefab<MenuCommonIcon>("CommonIcon")));
			return Session.Prefab<MenuStrategyReturnWindow>("ReturnWindow", w =>
			{
				Session.Animated(w);
				Session.SetField(w, "icon_", icon);
				Session.SetField(w, "window_", Session.Prefab<MenuWindowBase>("Window"));
				var scroll = new GameObject("Scroll");
				scroll.transform.parent = w.transform;
				EngineLoop.MakeComponent<UIPanel>(scroll);
				Session.SetField(w, "scroll_", EngineLoop.MakeComponent<UIScrollView>(scroll));
			});
		}

		// A floor cleared: the window offers the return, which keeps everything gathered in the run as its drops, and
		// the come-back call to the server ends the run.
		[Fact]
		public void ClearedFloorComesBackWithEverythingGathered()
		{
			using (new Session())
			{
				BattleDataSystem battle = GameSystem.instance.data_system.battle_data_system;
				battle.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
				battle.battle_result.result = BattleDataSystem.BATTLE_RESULT.kCLEAR;
				speedrun.result_data.get_all_item_data.Add(new GetItemData { drop_id = 70200001, drop_cnt = 3 });
				GameSystem.instance.data_system.user_param.last_dungeon_id = 160100101;
				Session.Texts("menu_speedrun", "return_window", "confirm_reward");
				GameSystem.instance.data_system.dictionary_data_system.item.param.list_.Add(new DicItem { id = 70200001, item_id = 70200001, icon_id = 1 });
				var window = new GameObject("MenuStrategyRetireWindow");
				window.SetActive(false);
				var retire = EngineLoop.MakeComponent<MenuStrategyRetireWindow>(window);
				Session.Animated(retire);
				Session.SetField(retire, "return_window_trans_", ReturnWindowPrefab());
				window.SetActive(true);
				EngineLoop.RunFrames(5);

				// the return window's yes
				var yes = retire.GetComponentInChildren<MenuStrategyReturnWindow>();
				yes.ok_call_back_();
				Session.Wait(() => speedrun.result_type_ != SpeedrunResultType.None);
				Assert.Equal(SpeedrunResultType.Return, speedrun.result_type_);
				Assert.Equal(3, Assert.Single(speedrun.get_item_data).drop_cnt);

				// the "Return" state of the strategy menu
				var api = Session.SceneObject<MenuQuestSpeedrunComeBackAPI>("MenuQuestSpeedrunComeBackAPI");
				EngineLoop.RunFrame();
				var call = Session.Field<dungeonComeBackAPI>(api, "dungeonComeBackAPI_");
				Session.Wait(() => call.is_end);
				Assert.False(call.is_error);
				// no next floor was opened: the last dungeon stays
				Assert.Equal(160100101, GameSystem.instance.data_system.user_param.last_dungeon_id);
			}
		}

		// The return window is pooled: one given back to the menus' pool and spawned again for the next floor's result,
		// as the result screen spawns it, shows that result's items alone, its earlier icons gone back to the pool and
		// those taken from it again showing their new item.
		[Fact]
		public void ReturnWindowSpawnedAgainShowsOnlyTheNewItems()
		{
			using (new Session())
			{
				Session.Texts("menu_speedrun", "get_reward", "get_reward_text");
				for (int id = 70200001; id <= 70200003; ++id)
					GameSystem.instance.data_system.dictionary_data_system.item.param.list_.Add(new DicItem { id = id, item_id = id, icon_id = 1 });
				PoolSystem pool = GameSystem.instance.pool_system;
				Transform prefab = ReturnWindowPrefab();
				MenuStrategyReturnWindow first = null;
				foreach (int[] drops in new[] { new[] { 70200001, 3, 70200002, 5 }, new[] { 70200003, 1 }, new[] { 70200001, 2 } })
				{
					var window = pool.Spawn("Menu", prefab, Vector3.zero, Quaternion.identity, null).GetComponent<MenuStrategyReturnWindow>();
					Assert.Same(first ?? window, window);
					first = window;
					var list = new List<GetItemData>();
					for (int i = 0; i < drops.Length; i += 2) list.Add(new GetItemData { drop_id = drops[i], drop_cnt = drops[i + 1] });
					window.SetItemIcon(list, 1);
					EngineLoop.RunFrames(5);

					Transform grid = Session.Field<UIGrid>(window, "grid_").transform;
					var shown = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<StrategyItemIcon>());
					Assert.Equal(drops, shown.SelectMany(icon => new[] {
						Session.Field<int>(Session.Field<Transform>(icon, "icon_trans_").GetComponent<MenuCommonIcon>(), "master_id_"),
						int.Parse(Session.Field<UILabel>(icon, "count_label_").text) }));
					pool.Despawn("Menu", window.transform);
					EngineLoop.RunFrames(2);
				}
			}
		}

		// The floor's result sent to the server (dungeonResultAPI, as the result screen sends it): a floor won
		// records the answer's drops in place of the last floor's, a retired one keeps them; an answer with no next
		// floor ends the run on this one.
		[Fact]
		public void FloorResultRecordsTheDropsOfAWinOnlyAndEndsTheRunWithoutANextFloor()
		{
			using (new Session())
			{
				GameSystem.instance.data_system.quest_data_system.mission_id = 160100101;
				var floor = new FloorData { point = 30 };
				speedrun.floor_data = floor;

				foreach (SpeedrunResultType result in new[] { SpeedrunResultType.Retire, SpeedrunResultType.None })
				{
					speedrun.get_item_data.Clear();
					speedrun.get_item_data.Add(new GetItemData { drop_id = 70200001, drop_cnt = 3 });
					speedrun.result_type_ = result;
					var api = new dungeonResultAPI();
					api.Request(GameSystem.instance.data_system.user_param.session_id, "{}", (int)GameDefine.MISSION_RESULT_TYPE.RESULT_CLEAR);
					Session.Wait(() => speedrun.is_success);
					Assert.Equal(result == SpeedrunResultType.Retire ? 1 : 0, speedrun.get_item_data.Count);
				}
				Assert.Equal(0, GameSystem.instance.data_system.quest_data_system.mission_id);
				Assert.Same(floor, speedrun.floor_data);
			}
		}
	}
}
