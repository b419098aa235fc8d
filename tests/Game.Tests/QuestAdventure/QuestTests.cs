using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.QuestAdventure
{
	// Starting a quest and reporting its result through the game's own API wrappers and screens, against the
	// server stand-in; and the order of scenes that a quest's floor makes.
	public class QuestTests
	{
		// A new user, logged in, as the title screen leaves it, and past the tutorial.
		static void Login(Server.GameServer server)
		{
			WebConfig.SERVER_PATH = server.base_url;
			// as the game version's answer gives it: the server stand-in hosts the resources too
			GameSystem.instance.data_system.resource_url = server.base_url;
			var create = new createUserAPI { uuid = "quest-test" };
			create.Request("quest tester");
			Assert.True(EngineLoop.RunUntil(() => create.is_end, 600));
			var login = new loginAPI { auth_id = GameSystem.instance.data_system.user_param.auth_id };
			login.Request();
			Assert.True(EngineLoop.RunUntil(() => login.is_end, 600));
			Assert.False(login.is_error);
			Session.PastTheTutorial();
		}

		[Fact]
		public void QuestStartIsSentAndItsFloorMakesTheQuestScenes()
		{
			GameSystem game_system = Stage.Start();
			using (Server.GameServer server = Server.Program.Start())
			{
				Login(server);
				var start = new questStartAPI();
				start.Request(130000001, 0, string.Empty, 7);
				Assert.True(EngineLoop.RunUntil(() => start.is_end, 600));

				Assert.False(start.is_error);
				QuestDataSystem quest = game_system.data_system.quest_data_system;
				Assert.True(quest.is_quest);
				// the server's floor of that quest (the tutorial's first battle): one wave, fought on the quest's map, then the
				// result; the battle is yet to be won
				Assert.Equal(new List<string> { "Quest", "Battle", "Quest", "QuestResult" }, quest.scene_list);
				Assert.Equal(BattleDataSystem.BATTLE_RESULT.kNONE, game_system.data_system.battle_data_system.battle_result.result);
			}
		}

		[Fact]
		public void FloorOfWavesAndStoriesMakesScenesInPlayOrder()
		{
			GameSystem game_system = Stage.Start();
			var floor = new FloorData { start_adv = 1203, before_boss_adv = 1, after_boss_adv = 1, end_adv = 1 };
			floor.wavedata_list.Add(new WaveData { event_type = (int)SMType.Event.Wave });
			floor.wavedata_list.Add(new WaveData { event_type = (int)SMType.Event.Boss });

			game_system.data_system.quest_data_system.quest_data.SetWaveData(floor, 131010101);

			Assert.Equal(new List<string> { "Adventure", "Quest", "Battle", "Quest", "Adventure", "Battle", "Adventure", "Quest", "Adventure", "QuestResult" },
				game_system.data_system.quest_data_system.scene_list);
			AdventureDataSystem adventure = game_system.data_system.adventure_data_system;
			Assert.Equal("data/story/main/", adventure.adventure_path);
			Assert.Equal("story_main_12_03.event.txt", adventure.adventure_file);
			Assert.Equal(1203, adventure.voice_id);
			Assert.True(game_system.data_system.quest_data_system.is_result);
		}

		[Fact]
		public void EventMissionStoryComesFromTheEventFolderWithoutVoice()
		{
			GameSystem game_system = Stage.Start();
			var floor = new FloorData { start_adv = 1203 };

			game_system.data_system.quest_data_system.quest_data.SetWaveData(floor, 134010101);

			AdventureDataSystem adventure = game_system.data_system.adventure_data_system;
			Assert.Equal("data/story/event/", adventure.adventure_path);
			Assert.Equal("story_event_012_003.event.txt", adventure.adventure_file);
			Assert.Equal(0, adventure.voice_id);
			// a story-only floor has no result to show
			Assert.Equal(new List<string> { "Adventure", "QuestResult" }, game_system.data_system.quest_data_system.scene_list);
			Assert.False(game_system.data_system.quest_data_system.is_result);
		}

		[Fact]
		public void QuestResultIsReportedAndTheMissionMenuFollows()
		{
			GameSystem game_system = Stage.Start();
			using (Server.GameServer server = Server.Program.Start())
			{
				Login(server);
				game_system.data_system.quest_data_system.is_result = false;
				game_system.data_system.battle_data_system.battle_result.result = BattleDataSystem.BATTLE_RESULT.kCLEAR;
				game_system.scene_ctrl.setScene("QuestResult", false);

				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Menu_Mission", 1200));
			}
		}

		// The quest result's rank panel (QuestResultCtrl, the panel prefab that QuestResultMain holds) after a cleared quest:
		// the rank table of the game's master data (rank 1 alone) with the ranks above it from rank_exp, a user of that
		// rank and exp, and the result's exp as the server's quest_result answers it. The panel is made as its prefab
		// makes it, with its rank-up effect; Init fills it from the user's rank.
		static QuestResultCtrl RankPanel(int level, int exp, int gain, params int[] rank_exp)
		{
			GameSystem game_system = Stage.Start();
			DataSystem data = game_system.data_system;
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				data.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			for (int i = 0; i < rank_exp.Length; ++i)
				data.dictionary_data_system.user_rank.param.list_.Add(new DictionaryUserRank { user_rank = i + 2, exp = rank_exp[i] });
			data.user_param.level = level;
			data.user_param.exp = exp;
			data.quest_data_system.is_success = true;
			data.quest_data_system.result_data.exp = gain;
			data.quest_data_system.result_data.total_exp = exp + gain;
			// the result screen's pool, which the panel spawns its rank-up effect from
			game_system.pool_system.CreateTag("QuestResult");
			var panel = Session.SceneObject<QuestResultCtrl>("QuestResultCtrl");
			Session.SetField(panel, "rank_up_effect_prefab_", Session.Prefab<ParticleCtrl>("RankUpEffect").gameObject);
			panel.Init();
			return panel;
		}

		static void AssertGauge(ResultCtrl panel, string rank, string exp, string next, float fill)
		{
			Assert.Equal(rank, Session.Field<UILabel>(panel, "label_rank_").text);
			Assert.Equal(exp, Session.Field<UILabel>(panel, "label_exp_").text);
			Assert.Equal(next, Session.Field<UILabel>(panel, "label_next_").text);
			Assert.Equal(fill, Session.Field<UISprite>(panel, "sprite_gauge_").fillAmount, 3);
		}

		// Ranks 2, 3 and 4 from 100, 400 and 1000 exp: the gauge, played to its end or skipped by a tap, ends on the rank
		// whose span holds the new total, with the exp to the rank after it.
		[Theory]
		[InlineData(150, 60, true, "2", "210", "190", 1 - 190f / 300)]	// within rank 2, skipped
		[InlineData(150, 300, false, "3", "450", "550", 1 - 550f / 600)]	// past rank 3's threshold, a rank-up played
		[InlineData(380, 10, false, "2", "390", "10", 1 - 10f / 300)]	// within rank 2, under 30 exp short of rank 3
		public void ResultGaugeEndsOnTheRankThatHoldsTheNewTotal(int exp, int gain, bool tap, string rank, string total, string next, float fill)
		{
			QuestResultCtrl panel = RankPanel(2, exp, gain, 100, 400, 1000);

			panel.play();
			if (tap) panel.push();

			Session.Wait(() => panel.is_play);
			AssertGauge(panel, rank, total, next, fill);
		}

		// The top rank has no rank after it: a user at it (rank 1, the top of the game's master data) and one whom the
		// gain carries into it (rank 4 of ranks from 100, 400 and 1000 exp) see the gauge full with 0 to next, and the
		// gauge plays to its end by itself.
		[Fact]
		public void AtTheTopRankTheResultGaugeIsFullWithNothingToNext()
		{
			QuestResultCtrl top = RankPanel(1, 0, 30);
			AssertGauge(top, "1", "0", "0", 1);
			top.play();
			Session.Wait(() => top.is_play);
			AssertGauge(top, "1", "30", "0", 1);

			QuestResultCtrl up = RankPanel(3, 900, 200, 100, 400, 1000);
			up.play();
			Session.Wait(() => up.is_play);
			AssertGauge(up, "4", "1,100", "0", 1);
		}
	}
}
