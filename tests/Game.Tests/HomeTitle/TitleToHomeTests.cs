using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class TitleToHomeTests
	{
		// The README's run: from the Boot scene through the title's new play and login, then the loading screen while the
		// title loads the resource server's files (the server stand-in serves them); the Home that the title then asks
		// for is the tutorial's to decide, which takes the new player on to its first step.
		[Fact]
		public void AfterTheLoginTheTitleLoadsTheResourcesBehindTheLoadingScreenAndHandsTheNewPlayerToTheTutorial()
		{
			EngineLoop.Reset();
			Core.DeviceFolder.ForgetAuthId();
			using (Server.GameServer server = Server.Program.Start())
			{
				WebClient.WebConfig.SERVER_PATH = server.base_url;
				Player.Boot.Start();
				Assert.True(RunUntil(() => Object.FindObjectOfType<TitleStateCtrl>()?.Machine?.CurrentState is TitleStateCtrl.TitlePlayState));
				TitleSceneCtrl title = Object.FindObjectOfType<TitleStateCtrl>().title_main.title_scene_ctrl;

				Press("start_button_");
				PressPopupOk();
				Assert.True(RunUntil(() => title.agreement_popup.is_open));
				Press("agree_button_");
				Assert.True(RunUntil(() => title.name_popup.is_open));
				Press("decide_button_");
				Assert.True(RunUntil(() => game.tutorial_system.newbie_tutorial_flag == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_01));

				Assert.True(game.loading_member_ctrl.is_play);
				Assert.True(game.data_system.resources_data_system.is_load);
				Assert.Equal("common_clear_cache_title", game.text_manager.GetTextData("common_clear_cache_title").text);
			}
			EngineLoop.Reset();
		}
	}
}
