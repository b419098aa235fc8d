/*
 * Drives the title's pre-create-user state to its agreement popup and checks what the popup's
 * buttons do. Disagreeing shows a popup, then the title returns to its play state with the name
 * popup closed and the policy flag set to ask again. The terms button shows the web view at the
 * info URL's agreement page, and the back key hides that page while the agreement popup stays
 * open.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class AgreementTests
	{
		[Fact]
		public void ANewPlayerWhoDisagreesIsToldSoAndIsBackAtTheTitle()
		{
			using (new HomeTitleSession())
			{
				var title = TitleScene();
				EngineLoop.RunFrame();
				// The coroutines from the first frame are stopped before the state is set by hand.
				title.StopAllCoroutines();

				title.SetState<TitleStateCtrl.TitlePreCreateUserState>();
				Assert.True(RunUntil(() => title.title_main.title_scene_ctrl.agreement_popup.is_open));
				Press("disagree_button");
				PressPopupOk();
				Assert.True(RunUntil(() => title.currentState_.EndsWith("TitlePlayState")));
				// the terms are asked again at the next tap
				Assert.True(user.is_last_policy);
				Assert.False(title.title_main.title_scene_ctrl.name_popup.is_open);
			}
		}

		[Fact]
		public void TheTermsPageOpensInTheWebViewAndTheBackKeyClosesIt()
		{
			using (new HomeTitleSession())
			{
				var title = TitleScene();
				EngineLoop.RunFrame();
				title.StopAllCoroutines();

				title.SetState<TitleStateCtrl.TitlePreCreateUserState>();
				// opened through: it takes the back key
				Assert.True(RunUntil(() => title.title_main.title_scene_ctrl.agreement_popup.is_open && game.button_system.back_key.enabled));
				Press("agreement_button");
				WebViewObject page = Session.Field<WebViewObject>(game.web_view_system, "web_view_obj_");
				// Only the start of the private url_ is checked; what follows the '?' is not
				// compared.
				Assert.StartsWith(game.data_system.info_url + "webview/ja/agreement/?", Session.Field<string>(page, "url_"));
				Assert.True(Session.Field<bool>(page, "visible_"));

				// Escape is the back key here; one frame is enough for the page to be hidden.
				Input.PressKey(KeyCode.Escape);
				EngineLoop.RunFrame();
				Assert.False(Session.Field<bool>(page, "visible_"));
				Assert.True(title.title_main.title_scene_ctrl.agreement_popup.is_open);
			}
		}
	}
}
