using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class TitleTests
	{
		[Fact]
		public void TheEnteredNameBecomesANewPlayerWhoIsLoggedIn()
		{
			using (new HomeTitleSession())
			{
				var title = new GameObject("Title").AddComponent<TitleStateCtrl>();
				EngineLoop.RunFrame();
				TitleNamePopup name_popup = title.title_main.title_scene_ctrl.name_popup;
				Field<GameObject>(name_popup, "decide_button_").AddComponent<BoxCollider>();

				// the name entry has closed with this name: the title makes the player and logs in
				title.StopAllCoroutines();
				name_popup.entered_name = "Aoba";
				title.SetState<TitleStateCtrl.TitleUserState>();
				Assert.True(EngineLoop.RunUntil(() => game.has_session, 600));

				Assert.NotEqual(string.Empty, user.auth_id);
				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_START, game.tutorial_system.newbie_tutorial_flag);
				var user_data = new getUserDataAPI();
				user_data.Request();
				Assert.True(EngineLoop.RunUntil(() => user_data.is_end, 300));
				Assert.Equal("Aoba", user.user_name);
			}
		}

		[Fact]
		public void TheNameEntryTakesNoBlankName()
		{
			using (new HomeTitleSession())
			{
				var name_popup = new GameObject("name_popup").AddComponent<TitleNamePopup>();
				UILabel input = Field<UILabel>(name_popup, "input_label_");
				// the scene's decide button: it takes touches and sends PushDecide to the popup
				GameObject decide = Field<GameObject>(name_popup, "decide_button_");
				decide.AddComponent<BoxCollider>();
				UIButtonMessage message = decide.AddComponent<UIButtonMessage>();
				message.target = name_popup.gameObject;
				message.functionName = "PushDecide";
				EngineLoop.RunFrame();
				string offered = name_popup.entered_name;

				input.text = "   ";
				EngineLoop.RunFrame();
				UICamera.Click(decide);
				Assert.Equal(offered, name_popup.entered_name);

				input.text = "Mei";
				EngineLoop.RunFrame();
				UICamera.Click(decide);
				Assert.Equal("Mei", name_popup.entered_name);
			}
		}
	}
}
