using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class TutorialTests
	{
		[Fact]
		public void ANewPlayerIsTakenFromTheTitleToTheFirstStoryQuest()
		{
			using (new HomeTitleSession())
			{
				SignIn("Aoba");
				// the title's end asks for Home; the tutorial decides where a new player goes instead
				game.tutorial_system.scene_ctrl.setScene("Home");
				Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Quest"));

				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_01, game.tutorial_system.newbie_tutorial_flag);
				Assert.Equal(131000101, game.data_system.quest_data_system.mission_id);
				// the step is the server's: the next login goes on from it
				LogIn();
				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_01, game.tutorial_system.newbie_tutorial_flag);
			}
		}
	}
}
