using System.Collections.Generic;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.QuestAdventure
{
	// The episode screen (Menu_Episode) and its list (EpisodeListManager).
	public class EpisodeTests
	{
		// The category button switches the list to the server's event stories under the name board's event title; a
		// tapped event plays its story, with the episodes next.
		[Fact]
		public void TappedEventEpisodePlaysItsStoryWithTheEpisodesNext()
		{
			using (new Session())
			{
				GameSystem game_system = GameSystem.instance;
				Scenes.MenuData();
				EpisodeMain main = Scenes.Load<EpisodeMain>("Menu_Episode");
				Session.Wait(() => game_system.button_system.state == ButtonState.Normal);

				Press("change_category_button_");
				Session.Wait(() => GameObject.Find("Event1") != null);
				Assert.Equal("event", Session.Field<UILabel>(GameObject.Find("NameBoard").GetComponent<MenuNameBoard>(), "name_text_").text);
				Press("Event1");

				AdventureDataSystem adventure = game_system.data_system.adventure_data_system;
				Assert.Equal("data/story/event/", adventure.adventure_path);
				Assert.Equal("story_event_001_001.event.txt", adventure.adventure_file);
				Assert.True(main.is_next_scene_adv);
				Assert.Equal(new List<string> { "Adventure", "Menu_Episode" }, game_system.data_system.quest_data_system.scene_list);
				Session.Wait(() => SceneManager.GetActiveScene().name == "Adventure");
			}
		}
	}
}
