using System.IO;
using System.Linq;
using Common.UI;
using Follow;
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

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

		// The follow screen (Menu_Follow) once it has loaded its lists, for a player whose memoria the game has fetched
		// with the resource server's master data (the find page shows the main costume's character); the plate shows a
		// last login of just now, as the server stand-in gives none.
		static FollowStateCtrl FollowScreen()
		{
			Session.Texts("party_memoria", "convert_other_pattern_before");
			Scenes.MenuData();
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				GameSystem.instance.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			var inventory = new getAllInventoryAPI();
			inventory.Request();
			Session.Wait(() => inventory.is_end);
			Scenes.Load<FollowMain>("Menu_Follow");
			var ctrl = Object.FindObjectOfType<FollowStateCtrl>();
			Assert.True(EngineLoop.RunUntil(() => !ctrl.StateIs<FollowInitializeState>(), 300));
			return ctrl;
		}

		// The find page's search for the code typed in, as a run's `type input_friend_code_ CODE` and `press find_button`.
		static void Find(string code)
		{
			Press("finding_tab(Clone)");
			TouchScreenKeyboard.typed_ = code;
			Press("input_friend_code_");
			TouchScreenKeyboard.typed_ = null;
			Press("find_button");
		}

		// The player found by code, in the found window once it has opened; then its follow button pushed.
		static void FindAndPush(FollowStateCtrl ctrl, string code)
		{
			Find(code);
			Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowFindingResultState>(), 300));
			Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.button_system.state == ButtonState.Popup, 300));
			Press("button_follow_");
			Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.popup_system.is_popup_open, 300));
		}

		static PopupParam Popup { get { return GameSystem.instance.popup_system.param_; } }

		// The follow screen: the recommended players come from the server, a page of them; a player found by friend code
		// and followed from the found window moves from the recommended list to the following list, each shown on its tab.
		[Fact]
		public void APlayerFoundByCodeAndFollowedIsListedAsFollowed()
		{
			using (var session = new Session())
			{
				string code = OtherPlayer("friend");
				FollowStateCtrl ctrl = FollowScreen();
				FollowMain main = ctrl.follow_main;
				Assert.Equal(new[] { code }, main.recommended_users.Select(user => user.friend_code));
				Assert.Empty(main.following_users);

				FindAndPush(ctrl, code);
				Popup.ok_call_back_();

				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Equal(new[] { code }, main.following_users.Select(user => user.friend_code));
				Assert.Empty(main.recommended_users);
				Press("following_tab(Clone)");
				Assert.Equal(0, Session.Field<TabManagerForSpawn>(main, "follow_window_").current_tab_id);
			}
		}

		// A code that no player has, or none typed: the server's error is shown in the error popup, and after its OK the
		// screen waits for the next action, no player found.
		[Fact]
		public void AnUnknownOrEmptyCodeIsToldAndTheScreenWaitsAgain()
		{
			using (var session = new Session())
			{
				FollowStateCtrl ctrl = FollowScreen();
				foreach (string code in new[] { "99999999", "" })
				{
					Find(code);
					Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.popup_system.is_popup_open, 300));
					Assert.Equal(PopupMode.Normal, Popup.popup_mode_);
					Press("OkButton");
					Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
					Assert.False(ctrl.follow_main.found_window_instance.is_open);
				}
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
				FollowStateCtrl ctrl = FollowScreen();
				FollowMain main = ctrl.follow_main;
				FindAndPush(ctrl, code);
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));

				FindAndPush(ctrl, code);
				Assert.Equal(PopupMode.Select, Popup.popup_mode_);
				Popup.no_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Equal(new[] { code }, main.following_users.Select(user => user.friend_code));

				FindAndPush(ctrl, code);
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => Popup.popup_mode_ == PopupMode.Normal && GameSystem.instance.popup_system.is_popup_open, 300));
				Popup.ok_call_back_();
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Empty(main.following_users);
				Assert.Equal(new[] { code }, main.recommended_users.Select(user => user.friend_code));
			}
		}

		// The active list's first plate.
		static FollowPlate Plate()
		{
			return Object.FindObjectOfType<FollowListControll>().GetComponentInChildren<FollowPlate>();
		}

		// A recommended player is on a plate (name and rank, as the server keeps them), whose follow button follows them;
		// on the following list's plate then, its unfollow button asks first and, agreed, releases them.
		[Fact]
		public void APlayerOnAPlateIsFollowedThenUnfollowedAfterItsQuestion()
		{
			using (var session = new Session())
			{
				OtherPlayer("friend");
				FollowStateCtrl ctrl = FollowScreen();
				Press("recommended_tab(Clone)");
				Assert.Equal("friend", Session.Field<UILabel>(Plate(), "user_name_label_").text);
				Assert.Equal("RANK 1", Session.Field<LocalizeUILabel>(Plate(), "rank_localizer_").text);

				Press("button_2");
				Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.popup_system.is_popup_open, 300));
				Press("OkButton");
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Press("following_tab(Clone)");
				Assert.Equal("friend", Session.Field<UILabel>(Plate(), "user_name_label_").text);

				Press("button_2");
				Assert.True(EngineLoop.RunUntil(() => Popup.popup_mode_ == PopupMode.Select && GameSystem.instance.popup_system.is_popup_open, 300));
				Press("OkButton");
				Assert.True(EngineLoop.RunUntil(() => Popup.popup_mode_ == PopupMode.Normal && GameSystem.instance.popup_system.is_popup_open, 300));
				Press("OkButton");
				Assert.True(EngineLoop.RunUntil(() => ctrl.StateIs<FollowWaitingState>(), 300));
				Assert.Empty(ctrl.follow_main.following_users);
			}
		}

		// A plate's detail button opens the player's detail window with the server's profile of that player, closed by its
		// close button.
		[Fact]
		public void APlatesDetailButtonOpensThePlayersDetail()
		{
			using (var session = new Session())
			{
				string code = OtherPlayer("friend");
				FollowStateCtrl ctrl = FollowScreen();
				Press("recommended_tab(Clone)");
				Press("button_1");
				PlayerDetailWindow detail = ctrl.follow_main.detail_window_instance;
				Assert.True(EngineLoop.RunUntil(() => detail.is_open, 300));
				Assert.Equal("friend", Session.Field<UILabel>(detail, "name_label_").text);
				Assert.Equal("1", Session.Field<UILabel>(detail, "level_label_").text);
				Assert.Equal("ID " + code, Session.Field<UILabel>(detail, "id_label_").text);

				Press("CloseButton");
				Assert.True(EngineLoop.RunUntil(() => !detail.is_open && ctrl.StateIs<FollowWaitingState>(), 300));
			}
		}

		// A player who finds their own code can't follow themselves: the found window's button takes no touch.
		[Fact]
		public void ThePlayersOwnCodeCannotBeFollowed()
		{
			using (var session = new Session())
			{
				FollowStateCtrl ctrl = FollowScreen();
				Find(Session.user.friend_id);
				Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.button_system.state == ButtonState.Popup, 300));

				Press("button_follow_");
				EngineLoop.RunFrames(30);

				Assert.True(ctrl.StateIs<FollowFindingResultState>());
				Assert.False(GameSystem.instance.popup_system.is_popup_open);
			}
		}
	}
}
