using UnityEngine;
using Xunit;

namespace Game.Tests.QuestAdventure
{
	// The mission screen (MissionMain) on the engine stand-in.
	public class MissionTests
	{
		[Fact]
		public void MissionScreenAfterAnEventQuestReopensThatMission()
		{
			GameSystem game_system = Stage.Start();
			// event mission 132050302: kind 2, chapter 3, section 2, in a chapter of event story 7
			var section = new DictionarySectionArray();
			section.secsion_list.Add(new DictionarySectionData { mission_id = 132050302 });
			var chapter = new DictionaryChapterData { story_id = 7, chapter_id = 3 };
			chapter.difficulty.Add(section);
			game_system.data_system.mission_system.event_chapter_data.Add(chapter);
			game_system.data_system.quest_data_system.mission_id = 132050302;

			MissionMain main = Session.SceneObject<MissionMain>("MissionMain");

			Assert.Equal(2, main.select_mission_kind);
			Assert.Equal(7, main.select_story_id);
			Assert.Equal(3, main.select_chapter_id);
			Assert.Equal(2, main.select_mission_id);
		}
	}
}
