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
	}
}
