using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class InheritTests
	{
		// The account site's sign-in page, shown in the web view, ends by sending the game its code.
		const string kSignedIn = "unity:token?code=aoba-account&state=a";

		[Fact]
		public void AnAccountRegisteredOnOneDeviceIsTakenOverOnAnother()
		{
			using (new HomeTitleSession())
			using (var account_site = Server.AccountSite.Start())
			{
				SignIn("Aoba");
				string auth_id = user.auth_id;
				game.data_system.aterm_url = account_site.base_url;
				InheritSystem inherit = game.inherit_system;

				inherit.entry();
				EngineLoop.RunFrame();
				game.web_view_system.web_view_call(kSignedIn);
				PressPopupOk();
				Assert.True(RunUntil(() => inherit.is_end));

				// another device signs in to the same account: the saved data is cleared and the account comes back
				inherit.inherit();
				EngineLoop.RunFrame();
				game.web_view_system.web_view_call(kSignedIn);
				PressPopupOk();
				Assert.True(RunUntil(() => inherit.is_end));

				Assert.True(inherit.is_inherit);
				Assert.Equal(auth_id, user.auth_id);
				LogIn();
			}
		}
	}
}
