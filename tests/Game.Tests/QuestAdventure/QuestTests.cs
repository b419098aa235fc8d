using System.Collections.Generic;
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
	}
}
