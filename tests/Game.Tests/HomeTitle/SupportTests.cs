using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class SupportTests
	{
		[Fact]
		public void TheTitlesSupportOpensTheHelpPages()
		{
			using (new HomeTitleSession())
			{
				// where the game version's answer puts the web pages
				game.data_system.info_url = "http://127.0.0.1:9/info/";
				var button = Session.SceneObject<Title.SupportButton>("support_button_");
				button.functionName = "push";
				SupportPopup popup = Session.Field<SupportPopup>(button, "popup_");
				// the popup's help button as the scene sets it
				var help = new GameObject("help_button");
				help.transform.SetParent(popup.transform, false);
				UIButtonMessage message = help.AddComponent<UIButtonMessage>();
				message.target = popup.gameObject;
				message.functionName = "PushHelp";
				EngineLoop.RunFrame();

				UICamera.Click(button.gameObject);
				Assert.True(popup.is_open);
				UICamera.Click(help);

				WebViewObject page = Session.Field<WebViewObject>(game.web_view_system, "web_view_obj_");
				string url = Session.Field<string>(page, "url_");
				Assert.StartsWith("http://127.0.0.1:9/info/webview/ja/help/list/?", url);
				Assert.True(Session.Field<bool>(page, "visible_"));
			}
		}
	}
}
