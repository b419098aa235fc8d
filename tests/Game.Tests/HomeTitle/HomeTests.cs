using System;
using UnityEngine;
using Xunit;

namespace Game.Tests.HomeTitle
{
	public class HomeTests
	{
		// The Home scene, loaded through the game's own scene control as a move from the title does.
		static HomeMain LoadHome()
		{
			Session.game.scene_ctrl.setScene("Home");
			Session.Wait(() => UnityEngine.Object.FindObjectOfType<HomeMain>()?.adventure_main.home_event_ctrl != null);
			return UnityEngine.Object.FindObjectOfType<HomeMain>();
		}

		[Fact]
		public void TheHomeStartsItsStateScriptOnTheStateControllerThatItsScriptsDriveAndFetchesThePlayersData()
		{
			using (new Session())
			{
				// the tutorial is told of each state once the state's Init and OnEnter have run
				bool entered = false;
				Session.game.tutorial_system.RegistCallback_OnCommunicationEnded("Home_home/top", () => entered = true);
				HomeMain home = null;
				string log = Session.ErrorLog(() =>
				{
					home = LoadHome();
					Session.Wait(() => entered);
				});

				// a missing script (a warning) or method (a throw), a Lua error (its chunk's message) or a throw on the Home's start
				Assert.DoesNotContain(log.Split('\n'), line => line.StartsWith("Exception") || line.StartsWith("Warning") || line.Contains("[string"));
				Assert.Same(home.home_state_ctrl_, home.state_manager_.main_state_controller);
				Assert.Same(home.home_state_ctrl_, home.menu_state_controller);
				Assert.NotNull(home.state_manager_.GetComponent<MenuUIManager>());
				// the player's data, which the prefab that the state makes fetches: the user's rank from the server, then
				// the home's information (the contents' open status, read by index), then the inventory (a new account's four
				// costumes)
				Session.Wait(() => Session.user.level == 1);
				Session.Wait(() => Session.user.content_open_status.Count == 3);
				Session.Wait(() => Session.user.costume_list.Count == 4);
			}
		}

		// A home event script (data/home/event/*.txt) with the steps that the home event control calls: the picked
		// lottery index comes in through set_lottery_index, and the loop fades the home out through the adv library.
		const string kEvent =
			"local event = {}\n" +
			"local lottery = 0\n" +
			"function event.quest_event_make() return true end\n" +
			"function event.quest_event_download() return true end\n" +
			"function event.quest_event_load() return true end\n" +
			"function event.set_lottery_index(index) lottery = tonumber(index) end\n" +
			"function event.quest_event_loop() return not adv.fade_out(lottery / 4, 0.5, 0.75) end\n" +
			"return event\n";

		[Fact]
		public void AHomeEventScriptRunsItsStepsAndFadesTheHomeOutWithTheLotteryIndex()
		{
			using (new Session())
			{
				HomeEventCtrl events = LoadHome().adventure_main.home_event_ctrl;
				HomeEventLuaControl lua = events.event_lua_ctrl;

				// the event's script in a new Lua state, as the event's loader hands on its download (the server stand-in
				// holds no scripts)
				lua.quest_event_lua.lua_script = new LuaScript();
				lua.quest_event_lua.lua_script.Init();
				Session.Field<HomeEventLuaLoadCtrl>(events, "event_lua_load_ctrl_").CreateLuaText(new AssetsDataLoad.AssetsData { text = kEvent });
				events.make();
				Session.Wait(() => events.is_make);
				events.download();
				Session.Wait(() => events.is_download);
				events.play(1);
				Session.Wait(() => events.is_play);

				Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1f), Session.Field<UISprite>(Fade.instance, "sprite_").color);
			}
		}
	}
}
