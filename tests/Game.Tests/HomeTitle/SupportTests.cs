/*
 * Drives the title until its controller reaches the play state and opens the support popup, then
 * presses each of its three buttons in turn. After each press it checks that the one shared web
 * view object holds a URL made from the data system's info URL plus that page's path, and is
 * visible.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class SupportTests
	{
		// The title's support popup: its help, news and legal buttons each open their page in the web view.
		[Fact]
		public void TheTitlesSupportOpensItsWebPages()
		{
			using (new HomeTitleSession())
			{
				TitleScene();
				Assert.True(RunUntil(() => Object.FindObjectOfType<TitleStateCtrl>().currentState_.EndsWith("TitlePlayState")));
				Press("support_button_");
				Assert.True(Object.FindObjectOfType<SupportPopup>().is_open);

				WebViewObject page = Session.Field<WebViewObject>(game.web_view_system, "web_view_obj_");
				foreach (var (button, pages) in new[] { ("help_button", "help"), ("news_button", "information"), ("legal_button", "legal") })
				{
					Press(button);
					// The same web view object serves every button, so each press must overwrite
					// url_; StartsWith leaves everything after the '?' unchecked.
					Assert.StartsWith(game.data_system.info_url + "webview/ja/" + pages + "/list/?", Session.Field<string>(page, "url_"));
					Assert.True(Session.Field<bool>(page, "visible_"));
				}
			}
		}
	}
}
