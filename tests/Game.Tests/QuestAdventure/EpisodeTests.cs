using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.QuestAdventure
{
	// The episode screen's list (EpisodeListManager) on the engine stand-in.
	public class EpisodeTests
	{
		[Fact]
		public void TappedEventEpisodePlaysItsStoryWithTheEpisodesNext()
		{
			GameSystem game_system = Stage.Start();
			EpisodeMain main = Session.SceneObject<EpisodeMain>("EpisodeMain");
			EngineLoop.RunFrame();

			main.episodeManager.InstantiateEventEpisodes(new List<EventEpisodeData>
			{
				new EventEpisodeData { episode_id = 4, title = "Eve", adv_id = "story_event_004_001.event" },
				new EventEpisodeData { episode_id = 5, title = "Festival", adv_id = "story_event_005_001.event" },
			});
			UILabel festival = System.Array.Find(main.episodeManager.GetComponentsInChildren<UILabel>(), label => label.text == "Festival");
			UICamera.Click(festival.gameObject);

			AdventureDataSystem adventure = game_system.data_system.adventure_data_system;
			Assert.Equal("data/story/event/", adventure.adventure_path);
			Assert.Equal("story_event_005_001.event.txt", adventure.adventure_file);
			Assert.True(main.is_next_scene_adv);
			Assert.Equal(new List<string> { "Adventure", "Menu_Episode" }, game_system.data_system.quest_data_system.scene_list);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Adventure", 600));
		}
	}
}
