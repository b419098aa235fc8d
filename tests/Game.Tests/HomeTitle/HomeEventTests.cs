using UnityEngine;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class HomeEventTests
	{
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
			using (new HomeTitleSession())
			{
				// the home's adventure part, its event prefab carrying the event's Lua and scene controls
				var adventure = new GameObject("adventure_main").AddComponent<HomeAdvMain>();
				HomeEventCtrl prefab = Session.Field<HomeEventCtrl>(adventure, "home_event_ctrl_prefab");
				var lua = prefab.gameObject.AddComponent<HomeEventLuaControl>();
				prefab.gameObject.AddComponent<HomeSceneCtrl>();
				var loader = prefab.gameObject.AddComponent<HomeEventLuaLoadCtrl>();
				Session.SetField(prefab, "event_lua_", lua);
				Session.SetField(prefab, "event_lua_ctrl_", lua);
				Session.SetField(prefab, "event_lua_load_ctrl_", loader);
				Session.SetField(loader, "event_lua_", lua);
				EngineLoop.RunFrame();
				HomeEventCtrl events = adventure.home_event_ctrl;
				lua = events.event_lua_ctrl;

				// the event's script in a new Lua state, as the event's loader hands on its download (the server stand-in
				// holds no scripts)
				lua.quest_event_lua.lua_script = new LuaScript();
				lua.quest_event_lua.lua_script.Init();
				Session.Field<HomeEventLuaLoadCtrl>(events, "event_lua_load_ctrl_").CreateLuaText(new AssetsDataLoad.AssetsData { text = kEvent });
				events.make();
				Assert.True(RunUntil(() => events.is_make));
				events.download();
				Assert.True(RunUntil(() => events.is_download));
				events.play(1);
				Assert.True(RunUntil(() => events.is_play));

				Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1f), Session.Field<UISprite>(Fade.instance, "sprite_").color);
			}
		}
	}
}
