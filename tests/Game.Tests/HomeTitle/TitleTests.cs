/*
 * Runs a sign-up on the title scene by pressing its buttons in order and waiting for each popup.
 * It then checks the session, the starting tutorial flag, and the name read back through
 * getUserDataAPI. A second test checks that the name popup refuses a blank name.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class TitleTests
	{
		[Fact]
		public void ANewPlayerTapsTheTitleAgreesEntersANameAndIsLoggedIn()
		{
			using (new HomeTitleSession())
			{
				// The auth id is forgotten first, so the later check that user.auth_id is not
				// empty shows that this sign-up issued one.
				Core.DeviceFolder.ForgetAuthId();
				var title = TitleScene();
				Assert.True(RunUntil(() => title.currentState_.EndsWith("TitlePlayState")));

				// the press lines of a run: the title, a new play (not a transfer), the terms, the name
				Press("start_button_");
				PressPopupOk();
				Assert.True(RunUntil(() => title.title_main.title_scene_ctrl.agreement_popup.is_open));
				Press("agree_button_");
				TitleNamePopup name_popup = title.title_main.title_scene_ctrl.name_popup;
				Assert.True(RunUntil(() => name_popup.is_open));
				Session.Field<UILabel>(name_popup, "input_label_").text = "Aoba";
				// This frame lets the popup take up the new label text before the decide press.
				EngineLoop.RunFrame();
				Press("decide_button_");
				Assert.True(RunUntil(() => game.has_session));

				Assert.False(user.is_last_policy);
				Assert.NotEqual(string.Empty, user.auth_id);
				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_START, game.tutorial_system.newbie_tutorial_flag);
				var user_data = new getUserDataAPI();
				user_data.Request();
				Assert.True(RunUntil(() => user_data.is_end));
				Assert.Equal("Aoba", user.user_name);
			}
		}

		[Fact]
		public void TheNameEntryTakesNoBlankName()
		{
			using (new HomeTitleSession())
			{
				var title = TitleScene();
				EngineLoop.RunFrame();
				// Stopping the title's coroutines keeps its state flow from moving on, so the name
				// popup can be driven on its own.
				title.StopAllCoroutines();
				TitleNamePopup name_popup = title.title_main.title_scene_ctrl.name_popup;
				UILabel input = Session.Field<UILabel>(name_popup, "input_label_");
				string offered = name_popup.entered_name;

				input.text = "   ";
				EngineLoop.RunFrame();
				Press("decide_button_");
				Assert.Equal(offered, name_popup.entered_name);

				input.text = "Mei";
				EngineLoop.RunFrame();
				Press("decide_button_");
				Assert.Equal("Mei", name_popup.entered_name);
			}
		}
	}
}
