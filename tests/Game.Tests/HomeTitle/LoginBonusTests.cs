using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class LoginBonusTests
	{
		// The server's answer to user/get_login_bonus: the second day of a bonus whose days give 50 and 100 gems.
		const string kSecondDay = "{\"result\":1,\"login_bonus_info\":{\"login_bonus_id\":1001,\"login_days\":2,\"login_bonus_data\":["
			+ "{\"day\":1,\"item_id\":70100001,\"item_cnt\":50},{\"day\":2,\"item_id\":70100001,\"item_cnt\":100}]},"
			+ "\"next_day_login_bonus_data\":{\"day\":3,\"item_id\":70100001,\"item_cnt\":150},"
			+ "\"title_color\":\"255,255,255\",\"title_frame_color\":\"0,0,0\",\"window_color\":\"255,0,0,128\"}";

		// The counts that the login bonus's icons show, active ones only.
		static string[] Counts(Component under)
		{
			return under.GetComponentsInChildren<MenuLoginBonusIcon>().Select(icon => Session.Field<UILabel>(icon, "num_text_").text).ToArray();
		}

		// The window shows the bonus's days, the days before today stamped as received; its OK brings up today's item
		// beside tomorrow's.
		[Fact]
		public void TheLoginBonusShowsTheDayThatTheServerAnswers()
		{
			using (new HomeTitleSession())
			{
				Player.Boot.MakeScenes();
				SignIn("Aoba");
				Session.PastTheTutorial();
				Scenes.MenuData("login_bonus_name_1001");
				game.data_system.menu_system.login_bonus_id_ = 1001;
				LoginBonusMain main;
				using (AnswerNext(kSecondDay))
				{
					main = Scenes.Load<LoginBonusMain>("LoginBonus");
					Assert.True(RunUntil(() => main.login_bonus_day != 0));
				}

				Assert.Equal(1001, main.login_bonus_id);
				Assert.Equal(2, main.GetTodayLoginBounsItem().day);
				Assert.Equal(100, main.GetTodayLoginBounsItem().item_cnt);
				Assert.Equal(150, main.tomorrow_item_info_.item_cnt);
				Assert.Equal(new Color(1, 0, 0, 128 / 255f), main.window_color_);

				Assert.True(RunUntil(() => Object.FindObjectOfType<MenuLoginBonusIconManager>() != null));
				var days = Object.FindObjectOfType<MenuLoginBonusIconManager>();
				Assert.Equal(new[] { "50", "100" }, Counts(days));
				Assert.Equal(new[] { true, false }, days.GetComponentsInChildren<MenuLoginBonusIcon>().Select(icon => Session.Field<GameObject>(icon, "clear_stamp_").activeSelf));
				Press("OkButton");
				Assert.True(RunUntil(() => Object.FindObjectOfType<MenuLoginBonusItemPopUp>()?.is_open == true));
				Assert.Equal(new[] { "100", "150" }, Counts(Object.FindObjectOfType<MenuLoginBonusItemPopUp>()));
			}
		}

		// The login bonus scene after the day's bonus, for a player past the tutorial with what the game holds in the Home:
		// today's item is up, and one of the player's characters greets with its login bonus event, the resource server's
		// script, whose message has been said.
		static LoginBonusMain TodaysItemAndGreeting()
		{
			game.tutorial_system.newbie_tutorial_flag = GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_END;
			Scenes.HomeData();
			Session.Texts("menu", "login_bonus_name_33000001");
			LoginBonusMain main = Scenes.Load<LoginBonusMain>("LoginBonus");
			Assert.True(RunUntil(() => Object.FindObjectOfType<MenuLoginBonusIconManager>() != null));
			Press("OkButton");
			Assert.True(RunUntil(() => main.adv_ctrl_.IeEndMessage()));
			return main;
		}

		static string Message(LoginBonusMain main)
		{
			return Session.Field<UILabel>(main.adventure_ctrl_.message_ctrl.message_obj, "label_message_").text;
		}

		// On the first day of the server's bonus of two days, the greeting says today's message; the today popup's touch
		// slides it to the next day's item, and once the next day's message is said, that item's touch ends the scene in
		// the Home.
		[Fact]
		public void TheFirstDaySlidesToTheNextDaysItemThenEndsInTheHome()
		{
			using (new HomeTitleSession())
			{
				Player.Boot.MakeScenes();
				SignIn("Aoba");
				LoginBonusMain main = TodaysItemAndGreeting();
				var popup = Object.FindObjectOfType<MenuLoginBonusItemPopUp>();
				Assert.Equal(2, popup.GetComponentsInChildren<MenuLoginBonusIcon>().Length);
				Assert.Equal(70200001, main.tomorrow_item_info_.item_id);
				Assert.Equal("greeting", Message(main));

				Press("TodayButton");
				Assert.True(RunUntil(() => popup.GetComponent<MenuMoveAnimation>()?.isEnd() == true && main.adv_ctrl_.IeEndMessage()));
				Assert.Equal("next_day", Message(main));
				Press("TomorrowButton");
				Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Home"));
			}
		}

		// A later day, as the server counts the player's login days, is the bonus's last: the today popup's touch, once the
		// greeting is said, ends the scene in the Home.
		[Fact]
		public void TheLastDaysTouchEndsInTheHome()
		{
			using (var session = new HomeTitleSession())
			{
				Player.Boot.MakeScenes();
				SignIn("Aoba");
				session.server.today = System.DateTime.UtcNow.Date.AddDays(1);
				LogIn();
				LoginBonusMain main = TodaysItemAndGreeting();
				Assert.Equal(2, main.login_bonus_day);
				Assert.Equal("greeting", Message(main));

				Press("TodayButton");
				Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Home"));
			}
		}

		[Fact]
		public void AComebackBonusComesFirstThenTheDailyOneThenHome()
		{
			using (new HomeTitleSession())
			{
				Player.Boot.MakeScenes();
				SignIn("Aoba");
				Session.PastTheTutorial();
				game.data_system.menu_system.login_bonus_id_ = 1001;
				game.data_system.menu_system.comeback_login_bonus_id_ = 2001;

				var state = Scenes.Load<LoginBonusMain>("LoginBonus").state_ctrk_;
				foreach (var (bonus_id, next_scene) in new[] { (2001, "LoginBonus"), (1001, "Home") })
				{
					EngineLoop.RunFrame();
					Assert.Equal(bonus_id, state.GetCurrentStateLoginId());
					// the bonus has been shown: the scene ends, and the next one is loaded anew
					state.SetState<LoginBonusStateCtrl.LoginBonusEndState>();
					var shown = state;
					Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == next_scene && !ReferenceEquals(state = Object.FindObjectOfType<LoginBonusMain>()?.state_ctrk_, shown)));
				}
			}
		}
	}
}
