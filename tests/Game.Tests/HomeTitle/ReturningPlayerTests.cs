using UnityEngine;
using WebClient;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class ReturningPlayerTests
	{
		[Fact]
		public void TheNextStartFindsTheAuthIdOffersItAndLogsInWithIt()
		{
			using (var first = new HomeTitleSession())
			{
				SignIn("Aoba");
				string auth_id = user.auth_id;

				// the next start on the same device, against the same server (the new session's own server goes unused)
				using (new HomeTitleSession())
				{
					WebConfig.SERVER_PATH = first.server.base_url;
					Assert.Equal(string.Empty, user.auth_id);
					var title = TitleScene();
					Assert.True(RunUntil(() => title.currentState_.EndsWith("TitlePlayState")));

					Press("start_button_");
					PressPopupOk();
					Assert.True(RunUntil(() => game.has_session));

					Assert.Equal(auth_id, user.auth_id);
				}
			}
		}
	}
}
