using System.Linq;
using Common.UI;
using Follow;
using UnityEngine;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class FollowTests
	{
		// Another player on the server; their friend code.
		static string OtherPlayer(string name)
		{
			var create = new WebClient.API.user.createUserAPI();
			WebClient.API.user.createUserResponse created = null;
			create.success_handler = res => created = res;
			create.Request("uuid-" + name, name, 0, "1.0", "term");
			Assert.True(EngineLoop.RunUntil(() => created != null, 300));
			return created.user_data.user_info.friend_id;
		}

		// The follow screen (Menu_Follow) once it has loaded its lists, with the found window and its follow button as
		// the screen's prefabs set them (the page size, the button's message, popup state and collider, the window's
		// animation stopping at its end); the plate shows a last login of just now, as the server stand-in gives none.
		static FollowStateCtrl FollowScreen(out ButtonObj follow_button)
		{
			Session.Texts("party_memoria", "convert_other_pattern_before");
			Scenes.MenuData();
			FollowMain main = Scenes.Load<FollowMain>("Menu_Follow");
			Session.Field<FollowSettings>(main, "follow_settings_prefab_").api_settings.following_list_unit_ = 10;
			var found = Session.Field<FoundWindow>(main, "found_window_prefab_");
			Session.SetField(Session.Field<object>(found, "_animation"), "auto_stop_", true);
			var button = Session.Field<ButtonObj>(found, "button_follow_");
			button.functionName_ = "TapNext";
			button.target_ = found.gameObject;
			Session.SetField(found, "button_follow_collider_", button.gameObject.AddComponent<BoxCollider>());
			var ctrl = Object.FindObjectOfType<FollowStateCtrl>();
			Assert.True(EngineLoop.RunUntil(() => !ctrl.StateIs<FollowInitializeState>(), 300));
			follow_button = Session.Field<ButtonObj>(main.found_window_instance, "button_follow_");
			follow_button.state = ButtonState.Popup;
			return ctrl;
		}

		// The player found by code, in the found window once it has opened; then its button pushed.
		static void FindAndPush(FollowStateCtrl ctrl, string code, ButtonObj follow_button)
		{
			new FollowFindingState(code) { owner = ctrl }.OnEnter(ctrl);
			Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowFindingResultState>(), 300));
			Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.button_system.state == ButtonState.Popup, 300));
			UICamera.Click(follow_button.gameObject);
			Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.popup_system.is_popup_open, 300));
		}

		static PopupParam Popup { get { return GameSystem.instance.popup_system.param_; } }

		// The follow screen: the recommended players come from the server; a player found by friend code and followed
		// from the found window moves from the recommended list to the following list.
		[Fact]
		public void APlayerFoundByCodeAndFollowedIsListedAsFollowed()
		{
			using (var session = new Session())
			{
				string code = OtherPlayer("friend");
				FollowStateCtrl ctrl = FollowScreen(out ButtonObj follow_button);
				FollowMain main = ctrl.follow_main;
				Assert.Equal(new[] { code }, main.recommended_users.Select(user => user.friend_code));
				Assert.Empty(main.following_users);

				FindAndPush(ctrl, code, follow_button);
				Popup.ok_call_back_();

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Equal(new[] { code }, main.following_users.Select(user => user.friend_code));
				Assert.Empty(main.recommended_users);
			}
		}

		// A followed player found again gets the unfollow action: it asks first; declined, the player stays followed;
		// agreed, the server releases them and the lists are fetched again.
		[Fact]
		public void AFollowedPlayerFoundAgainIsUnfollowedOnlyOnceAgreed()
		{
			using (var session = new Session())
			{
				string code = OtherPlayer("friend");
				FollowStateCtrl ctrl = FollowScreen(out ButtonObj follow_button);
				FollowMain main = ctrl.follow_main;
				FindAndPush(ctrl, code, follow_button);
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));

				FindAndPush(ctrl, code, follow_button);
				Assert.Equal(PopupMode.Select, Popup.popup_mode_);
				Popup.no_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Equal(new[] { code }, main.following_users.Select(user => user.friend_code));

				FindAndPush(ctrl, code, follow_button);
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => Popup.popup_mode_ == PopupMode.Normal && GameSystem.instance.popup_system.is_popup_open, 300));
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Empty(main.following_users);
				Assert.Equal(new[] { code }, main.recommended_users.Select(user => user.friend_code));
			}
		}

		// A player who finds their own code can't follow themselves: the found window's button takes no touch.
		[Fact]
		public void ThePlayersOwnCodeCannotBeFollowed()
		{
			using (var session = new Session())
			{
				var user_data = new getUserDataAPI();
				user_data.Request();
				Assert.True(EngineLoop.RunUntil(() => user_data.is_end, 300));
				FollowStateCtrl ctrl = FollowScreen(out ButtonObj follow_button);
				new FollowFindingState(Session.user.friend_id) { owner = ctrl }.OnEnter(ctrl);
				Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.button_system.state == ButtonState.Popup, 300));

				UICamera.Click(follow_button.gameObject);
				EngineLoop.RunFrames(30);

				Assert.True(ctrl.StateIs<FollowFindingResultState>());
				Assert.False(GameSystem.instance.popup_system.is_popup_open);
			}
		}
	}
}
