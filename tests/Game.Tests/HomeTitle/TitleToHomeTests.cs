using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class TitleToHomeTests
	{
		// The README's run: from the Boot scene through the title's new play and login, then the loading screen while the
		// title loads the resource server's files (the server stand-in serves them), into the Home scene.
		[Fact]
		public void AfterTheLoginTheTitleLoadsTheResourcesBehindTheLoadingScreenAndLoadsTheHome()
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
				Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Home"));

				Assert.True(game.loading_member_ctrl.is_play);
				Assert.True(game.data_system.resources_data_system.is_load);
				Assert.Equal("common_clear_cache_title", game.text_manager.GetTextData("common_clear_cache_title").text);
			}
			EngineLoop.Reset();
		}
	}
}
