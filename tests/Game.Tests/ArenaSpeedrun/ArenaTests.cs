using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.ArenaSpeedrun
{
	// The arena's screens (Menu_Arena: ArenaMain and the tab under it) with their connect states, through the game's
	// own API wrappers against the server stand-in.
	public class ArenaTests
	{
		static ArenaSystem arena { get { return GameSystem.instance.data_system.arena_system; } }

		// The arena scene's root, which every tab finds by name.
		static ArenaMain OpenArena()
		{
			var main = Session.SceneObject<ArenaMain>("ArenaMain");
			EngineLoop.RunFrame();
			return main;
		}

		// Enemies of the game's master bundle, found by their ids.
		static void Enemies(params int[] ids)
		{
			foreach (int id in ids)
				GameSystem.instance.data_system.dictionary_data_system.enemy_param.param.list_.Add(new BattleParam.CharacterParam { instance_id = id, level_ = 30 });
		}

		// A connect state of the arena's menu, as its state machine spawns it and calls Init.
		static T Connect<T>() where T : MenuPrefabBase
		{
			T connect = Session.SceneObject<T>(typeof(T).Name);
			connect.Init();
			return connect;
		}

		[Fact]
		public void TopInfoOfAnUnrankedPlayerShowsNoRankAndStartsTheRankingSearchAtTheTop()
		{
			using (new Session())
			{
				// the arena ranks of the game's master bundle, highest score first
				var ranks = GameSystem.instance.data_system.dictionary_data_system.arena_rank.param.list_;
				ranks.Add(new DictionaryArenaRank { score = 1000, medal = 20, rank = 2 });
				ranks.Add(new DictionaryArenaRank { score = 0, medal = 10, rank = 1 });
				Session.Texts("arena", "arena_rank", "arena_ranking_self");
				OpenArena();

				var connect = Connect<ArenaGetTopInfoConnect>();
				var api = Session.Field<arenaGetTopInfoAPI>(connect, "listAPI_");
				Session.Wait(() => api.is_end);
				Assert.False(api.is_error);
				var top = Session.SceneObject<ArenaTop>("ArenaTop");
				EngineLoop.RunFrame();

				Assert.Equal(10, arena.self_data.reward_medal);
				Assert.Equal(1, arena.self_data.title_type);
				Assert.Equal("-", Session.Field<UILabel>(top, "ranking_text_").text);
				Assert.False(Session.Field<GameObject>(top, "boss_badge_").activeSelf);
				Assert.Equal(1, arena.select_search_rank);
				Assert.Equal("arena_rank", arena.select_search_rank_button);
			}
		}

		[Fact]
		public void ChosenRivalOfTheMatchingListStartsAPvpBattleForABattlePoint()
		{
			using (new Session())
			{
				OpenArena();
				var connect = Connect<ArenaGetMatchingListConnect>();
				var api = Session.Field<arenaGetMatchingListAPI>(connect, "listAPI_");
				Session.Wait(() => api.is_end);
				Assert.False(api.is_error);
				Assert.Empty(arena.enemy_list);
				// the rivals of a score band, as the matching list's answer holds them
				arena.ConvMatchingListData(new List<ArenaMatchUser>
				{
					new ArenaMatchUser { user_id = 31, battle_score = 900, win_flag = 1 },
					new ArenaMatchUser { user_id = 32, battle_score = 500, win_flag = 2 },
				});
				GameSystem.instance.data_system.menu_system.arena_point = 3;
				var pvp = Session.SceneObject<ArenaPvp>("ArenaPvp");
				EngineLoop.RunFrame();

				// the list is shown by score, lowest first
				Assert.Equal(32, arena.enemy_list[0].id_);
				Assert.True(arena.enemy_list[0].lose_);
				pvp.PushEnemy(0);
				Assert.Equal(BattleDataSystem.BATTLE_TYPE.ARENA, GameSystem.instance.data_system.battle_data_system.battle_type);
				Assert.Equal(ArenaSystem.ENEMY_TYPE.kPVP, arena.Enemy_Type);
				Assert.Equal(32, arena.battle_Player_id);

				// the party screen's start of an arena battle
				var start = new startArenaAPI();
				start.Init();
				start.Request(arena.battle_Player_id);
				Session.Wait(() => start.is_end);
				Assert.False(start.is_error);
				Assert.Equal(2, GameSystem.instance.data_system.menu_system.arena_point);
				Assert.Equal(100, GameSystem.instance.data_system.data_param.battle_limited_turn);
			}
		}

		[Fact]
		public void RivalOrBossChosenWithoutBattlePointsStartsNoBattle()
		{
			using (new Session())
			{
				OpenArena();
				Enemies(42000001);
				arena.ConvMatchingListData(new List<ArenaMatchUser> { new ArenaMatchUser { user_id = 31, battle_score = 900 } });
				arena.ConvGetBossListData(new WebClient.API.arena.getBossListResponse { boss_battle_list = new List<ArenaBossBattle> { new ArenaBossBattle { boss_mission_id = 510001, enemy_id = 42000001 } } });
				GameSystem.instance.data_system.menu_system.arena_point = 0;
				var pvp = Session.SceneObject<ArenaPvp>("ArenaPvp");
				var boss = Session.SceneObject<ArenaBoss>("ArenaBoss");
				EngineLoop.RunFrame();

				pvp.PushEnemy(0);
				boss.PushBoss(0);

				Assert.Equal(BattleDataSystem.BATTLE_TYPE.NORMAL, GameSystem.instance.data_system.battle_data_system.battle_type);
				Assert.Equal(0, arena.battle_Player_id);
				Assert.Equal(0, arena.boss_battle_id);
			}
		}

		[Fact]
		public void ChosenBossOfTheBossListStartsABossBattle()
		{
			using (new Session())
			{
				OpenArena();
				Enemies(42000001, 42000002);
				var connect = Connect<ArenaGetBossListConnect>();
				Session.Wait(() => Session.Field<arenaGetBossListAPI>(connect, "listAPI_").is_end);
				Assert.Empty(arena.boss_list);
				// the bosses as the boss list's answer holds them: one defeated and waiting, one locked
				arena.ConvGetBossListData(new WebClient.API.arena.getBossListResponse { boss_battle_list = new List<ArenaBossBattle>
				{
					new ArenaBossBattle { boss_mission_id = 510001, enemy_id = 42000001, refresh_time = 0, mask_flag = 1, target_mission_id = 1230456 },
					new ArenaBossBattle { boss_mission_id = 510002, enemy_id = 42000002, refresh_time = 60, mask_flag = 0 },
				} });
				GameSystem.instance.data_system.menu_system.arena_point = 1;
				var boss = Session.SceneObject<ArenaBoss>("ArenaBoss");
				EngineLoop.RunFrame();

				Assert.Equal(30, arena.boss_list[0].level_);
				Assert.False(arena.boss_list[0].lock_);
				Assert.False(arena.boss_list[0].defeat_);
				Assert.Equal(23, arena.boss_list[0].unlock_story_);
				Assert.True(arena.boss_list[1].lock_);
				Assert.True(arena.boss_list[1].defeat_);
				boss.PushBoss(0);
				Assert.Equal(ArenaSystem.ENEMY_TYPE.kBOSS, arena.Enemy_Type);
				Assert.Equal(510001, arena.boss_battle_id);

				// the party screen's start of a boss battle
				var start = new startBossBattleAPI();
				start.Request(arena.boss_battle_id);
				Session.Wait(() => start.is_end);
				Assert.False(start.is_error);
			}
		}

		[Fact]
		public void RankingRecordsAndRewardsOfASeasonWithoutEntriesAreEmpty()
		{
			using (new Session())
			{
				OpenArena();
				arena.select_search_rank = 1;
				var ranking = Connect<ArenaGetRankingListConnect>();
				var record = Connect<ArenaGetRankingRecordConnect>();
				var defense = Connect<ArenaGetDefenseRecordListConnect>();
				var reward = Connect<ArenaGetRewardInfoConnect>();
				Session.Wait(() => Session.Field<arenaGetRankingListAPI>(ranking, "listAPI_").is_end
					&& Session.Field<arenaGetRankingRecordAPI>(record, "listAPI_").is_end
					&& Session.Field<arenaGetDefenseRecordListAPI>(defense, "listAPI_").is_end
					&& Session.Field<arenaGetRewardInfoAPI>(reward, "listAPI_").is_end);

				Assert.Empty(arena.ranking_list);
				Assert.Equal(0, arena.result_data.current_record_.score_);
				Assert.Empty(arena.record_list);
				Assert.Empty(arena.reward_list);
			}
		}

		[Fact]
		public void DefencePartyIsSavedOnTheServer()
		{
			using (var session = new Session())
			{
				var main = OpenArena();
				var top = Session.SceneObject<ArenaTop>("ArenaTop");
				EngineLoop.RunFrame();
				top.PushDefense();
				Assert.True(arena.defense_team);
				Assert.True(main.return_arena);

				// the party screen that the "Defense" state opens, the player's first party chosen
				var scene = new GameObject("Menu_Party");
				scene.SetActive(false);
				PartyMain party_main = EngineLoop.MakeComponent<PartyMain>(scene);
				PartyWindowManager window = EngineLoop.MakeComponent<PartyWindowManager>(scene);
				var party = new PartyMemoriaIdList();
				for (int i = 0; i < 4; ++i) party.memoria_id_list_.Add(new PartyMemoriaId { costume_ = 11 + i, weapon_ = 21 + i });
				party_main.party_data_list_.Add(party);
				Session.SetField(window, "main_", party_main);
				Session.SetField(window, "party_data_list_", party_main.party_data_list_);
				scene.SetActive(true);
				EngineLoop.RunFrame();

				window.SetArenaDefenseParty();
				EngineLoop.RunFrames(60);

				var stored = session.Stored("arena/get_defense_party");
				Assert.Equal("11", stored.GetProperty("party1_cos").GetString());
				Assert.Equal("24", stored.GetProperty("party4_weapon").GetString());
				Assert.Equal(4, GameSystem.instance.data_system.save_data.arena_defense_party.Count);
			}
		}

		// The result scene of a won pvp battle (ArenaResult, as the battle loads it): the result is reported to the
		// server, its answer kept for the score plate, the plates played through by taps, and the arena comes back.
		[Fact]
		public void WonPvpBattleIsReportedAndTheResultLeadsBackToTheArena()
		{
			using (new Session())
			{
				DataSystem data = GameSystem.instance.data_system;
				data.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;
				data.battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kCLEAR;
				// the rival chosen on the pvp screen
				arena.ConvMatchingListData(new List<ArenaMatchUser> { new ArenaMatchUser { user_id = 32, user_name = "rival", battle_score = 500 } });
				arena.select_enemy_base_data = arena.enemy_list[0];
				arena.Enemy_Type = ArenaSystem.ENEMY_TYPE.kPVP;
				arena.battle_Player_id = 32;
				// the user ranks and the items of the plates, from the game's master data
				data.dictionary_data_system.user_rank.param.list_.Add(new DictionaryUserRank { user_rank = 1, exp = 0 });
				data.dictionary_data_system.user_rank.param.list_.Add(new DictionaryUserRank { user_rank = 2, exp = 100 });
				data.user_param.level = 1;
				foreach (int id in new[] { 70200001, ArenaSystem.ITEM_ID_MEDAL })
					data.dictionary_data_system.item.param.list_.Add(new DicItem { id = id, item_id = id, icon_id = 1 });
				GameSystem.instance.scene_ctrl.setScene("ArenaResult", false);
				TapUntil("Menu_Arena");
				Assert.NotNull(arena.arena_pvp_response);
				// the background loaded by its name: the file thread goes on
				Assert.True(Session.Field<System.Threading.Thread>(GameSystem.instance.thread_system, "thread_").IsAlive);
			}
		}

		// The result scene of a lost boss battle (BossArenaResult, as the battle loads it): the result is reported to the
		// server, the plates of the master data's rank and items played through and closed by taps, and Menu_Lose comes.
		[Fact]
		public void LostBossBattleIsReportedAndTheResultLeadsToTheLoss()
		{
			using (new Session())
			{
				Scenes.HomeData();
				DataSystem data = GameSystem.instance.data_system;
				data.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;
				data.battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kDEADPARTY;
				arena.Enemy_Type = ArenaSystem.ENEMY_TYPE.kBOSS;
				arena.boss_battle_id = 510001;
				GameSystem.instance.scene_ctrl.setScene("BossArenaResult", false);
				TapUntil("Menu_Lose");
			}
		}

		// Taps on the result (the Player's tap, as a `press push_collider`) until the scene that it leaves for comes.
		static void TapUntil(string scene)
		{
			Session.Wait(() =>
			{
				GameObject tap = GameObject.Find("push_collider");
				if (tap != null) UICamera.Click(tap);
				return SceneManager.GetActiveScene().name == scene;
			}, 3000);
		}
	}
}
