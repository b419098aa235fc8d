using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.PartyMemoria
{
	public class PresentTests
	{
		// The presents of the first of a new account's characters, opened by its profile's present button as `press
		// PresentButton` does; once its model and its present event from the resource server have loaded.
		static PresentMain PresentScreen()
		{
			MemberTests.FirstMembersProfile();
			Press("PresentButton");
			Session.Wait(() => SceneManager.GetActiveScene().name == "Menu_Present" && GameSystem.instance.button_system.state == ButtonState.Normal);
			PresentMain present = MemberBase<PresentMain>.Instance;
			Session.Wait(() => !present.ModelControl.isLoading && present.AdvMain.home_event_ctrl.is_load);
			return present;
		}

		static PresentController[] Plates(PresentMain present)
		{
			return present.PresentManager.GetComponentsInChildren<PresentController>();
		}

		// The counts on the present plates.
		static string[] Counts(PresentMain present)
		{
			return Plates(present).Select(plate => Session.Field<UILabel>(plate, "num_label_").text).ToArray();
		}

		static string Message(PresentMain present)
		{
			return Session.Field<UILabel>(present.AdvMain.message_ctrl.message_obj, "label_message_").text;
		}

		// The present of that plate, picked and sent by the send popup's OK; once the character's reaction has said its
		// message.
		static void Send(PresentMain present, int plate)
		{
			UICamera.Click(Plates(present)[plate].gameObject);
			Session.Wait(() => present.SendPopup.is_open && GameSystem.instance.button_system.state == ButtonState.Popup);
			Press("SendPopup/OkButton");
			Session.Wait(() => present.AdvMain.message_ctrl.message_obj.is_play && present.AdvMain.message_ctrl.message_obj.is_message_end);
		}

		// A present (the server's: the new account's three of one and two of another) picked on its plate asks in the send
		// popup: cancelled, nothing is sent; sent, the character reacts with its present event's message (that it likes
		// it), its intimacy gauge rises and the present's count falls once the message is moved on.
		[Fact]
		public void APresentSentRaisesTheCharactersIntimacy()
		{
			using (var session = new Session())
			{
				PresentMain present = PresentScreen();
				Assert.Equal(new[] { "×3", "×2" }, Counts(present));
				float gauge = Session.Field<UISlider>(present.IntimacyView, "gauge_").value;

				Press("PrefPresentObj(Clone)");
				Session.Wait(() => present.SendPopup.is_open && GameSystem.instance.button_system.state == ButtonState.Popup);
				Press("SendPopup/CancelButton");
				Session.Wait(() => !present.SendPopup.is_open && GameSystem.instance.button_system.state == ButtonState.Normal);
				Assert.False(present.AdvMain.message_ctrl.message_obj.is_play);

				Send(present, 0);
				Assert.Equal("liked", Message(present));
				Press("button_obj_");
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Normal);
				Assert.True(Session.Field<UISlider>(present.IntimacyView, "gauge_").value > gauge);
				Assert.Equal(new[] { "×2", "×2" }, Counts(present));
			}
		}

		// A present that reaches the next intimacy rank (the second of the other present, at the master data's 100) plays
		// the rank's effect and the character's return present message; the return present's popup then shows the rank's
		// reward until its OK.
		[Fact]
		public void APresentReachingTheNextRankGivesTheReturnPresent()
		{
			using (var session = new Session())
			{
				PresentMain present = PresentScreen();
				Send(present, 1);
				Assert.Equal("thanks", Message(present));
				Press("button_obj_");
				Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Normal);
				Assert.Equal(1, present.IntimacyView.now_rank);

				Send(present, 1);
				Assert.Equal("again", Message(present));
				Press("button_obj_");
				Session.Wait(() => Message(present) == "return_present" && present.AdvMain.message_ctrl.message_obj.is_message_end);
				Assert.Equal(2, present.IntimacyView.now_rank);
				Press("button_obj_");

				Session.Wait(() => present.ReturnPopup.is_open && GameSystem.instance.button_system.state == ButtonState.Popup);
				Assert.Equal("x10", Session.Field<UILabel>(present.ReturnPopup.GetComponentInChildren<PresentReturnIcon>(), "return_item_count_").text);
				Press("ReturnPopup/OkButton");
				Session.Wait(() => !present.ReturnPopup.is_open && GameSystem.instance.button_system.state == ButtonState.Normal);
			}
		}

		// A present event's scene command that turns the character (to 30 degrees, character id 1) sets the model's
		// rotation, as the quest's scenes do, and it stays there.
		[Fact]
		public void APresentEventsRotationCommandTurnsTheCharacterToTheAngle()
		{
			using (var session = new Session())
			{
				PresentMain present = PresentScreen();
				HomeEventCtrl events = present.AdvMain.home_event_ctrl;
				Session.Field<HomeEventLuaLoadCtrl>(events, "event_lua_load_ctrl_").CreateLuaText(new AssetsDataLoad.AssetsData { text =
					"local event = {}\n" +
					"function event.quest_event_make() return true end\n" +
					"function event.quest_event_download() return true end\n" +
					"function event.quest_event_load() return true end\n" +
					"function event.set_lottery_index(index) end\n" +
					"function event.quest_event_loop() return not scene.set_chara_rot(1, 0, 30, 0) end\n" +
					"return event\n" });
				events.play(0);
				Session.Wait(() => events.is_play);
				EngineLoop.RunFrames(5);

				Assert.Equal(30f, present.AdvMain.home_scene_ctrl.model_ctrl_.transform.eulerAngles.y, 3);
			}
		}

		// The profile's present button opens the character's presents, with its present event from the resource server made
		// ready to play, and its rewards by intimacy (the server's one, at 100), whose list opens and closes.
		[Fact]
		public void TheRewardListOpensAndCloses()
		{
			using (var session = new Session())
			{
				PresentMain present = PresentScreen();
				Assert.Equal(100, Assert.Single(present.RewardData).intimacy);

				Press("RewardListButton");
				var list = Object.FindObjectOfType<IntimacyRewardList>();
				Session.Wait(() => list.is_open && GameSystem.instance.button_system.state == ButtonState.Popup);
				Assert.Equal(present.RewardData.Count, Session.Field<UIGrid>(list, "grid_").transform.childCount);
				Press("CloseButton");
				Session.Wait(() => !list.is_open && GameSystem.instance.button_system.state == ButtonState.Normal);
			}
		}
	}
}
