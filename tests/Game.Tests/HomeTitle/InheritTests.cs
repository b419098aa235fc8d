using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	// The account transfer, against the account site that the server stand-in's program starts beside the game server (the
	// game version names it): its sign-in page in the web view, signed in as the player's presses do.
	public class InheritTests
	{
		// The account's name typed in the sign-in page's field, once the web view shows it, and its button.
		static void SignInOnTheSite(string account)
		{
			Assert.True(RunUntil(() => GameObject.Find("account") != null));
			TouchScreenKeyboard.typed_ = account;
			Press("account");
			TouchScreenKeyboard.typed_ = null;
			Press("sign_in");
		}

		[Fact]
		public void ATransferOfAnAccountThatNoDeviceRegisteredEndsInTheServersErrorAndANewPlayGoesOn()
		{
			using (var session = new HomeTitleSession())
			using (Server.Program.StartAccountSite(session.server))
			{
				Core.DeviceFolder.ForgetAuthId();
				var title = TitleScene();
				Assert.True(RunUntil(() => title.currentState_.EndsWith("TitlePlayState")));

				// the title asks for a new play or a transfer: the transfer
				Press("start_button_");
				Assert.True(RunUntil(() => GameObject.Find("BackButton") != null));
				Press("BackButton");
				SignInOnTheSite("nobody");
				PressPopupOk();
				Assert.Equal("No user is registered for this account.", game.popup_system.param_.popup_fixed_text_);
				Assert.True(RunUntil(() => title.currentState_.EndsWith("TitlePlayState")));

				Press("start_button_");
				PressPopupOk();
				Assert.True(RunUntil(() => title.title_main.title_scene_ctrl.agreement_popup.is_open));
			}
		}

		[Fact]
		public void AnAccountRegisteredOnOneDeviceIsTakenOverOnAnother()
		{
			using (var session = new HomeTitleSession())
			using (Server.Program.StartAccountSite(session.server))
			{
				SignIn("Aoba");
				string auth_id = user.auth_id;
				var version = new getGameVersionAPI();
				version.Request();
				Assert.True(RunUntil(() => version.is_end));
				InheritSystem inherit = game.inherit_system;

				inherit.entry();
				SignInOnTheSite("aoba-account");
				PressPopupOk();
				Assert.True(RunUntil(() => inherit.is_end));

				// another device signs in to the same account: the saved data is cleared and the account comes back
				inherit.inherit();
				SignInOnTheSite("aoba-account");
				PressPopupOk();
				Assert.True(RunUntil(() => inherit.is_end));

				Assert.True(inherit.is_inherit);
				Assert.Equal(auth_id, user.auth_id);
				LogIn();
			}
		}
	}
}
