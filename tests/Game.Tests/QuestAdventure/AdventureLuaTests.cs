using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.QuestAdventure
{
	// A story scene written in Lua, played by the game's own Adventure screen (SceneState, AdventureStateCtrl,
	// AdventureLuaCtrl and the adv command library) on the engine stand-in: the scene loaded as the game loads it, its
	// files read as the downloader leaves them, its message and choice answered by presses as the player types them.
	public class AdventureLuaTests
	{
		const string COMMON =
			"-- run_steps makes a loop of steps, each answering true while its command runs.\n" +
			"function run_steps(steps)\n" +
			"	local index = 1\n" +
			"	return function()\n" +
			"		while index <= #steps do\n" +
			"			if steps[index]() then return false end\n" +
			"			index = index + 1\n" +
			"		end\n" +
			"		return true\n" +
			"	end\n" +
			"end\n" +
			"return {}\n";

		const string SCENE =
			"local scene = {}\n" +
			"local loop, loading\n" +
			"function scene.adv_make() return true end\n" +
			"function scene.adv_download() return true end\n" +
			"function scene.adv_load()\n" +
			"	loading = loading or run_steps({\n" +
			"		function() return adv.message_load('data/story/', 'story_test_message') end,\n" +
			"		function() return adv.figure_load('data/figure/', 'figure_0001') end,\n" +
			"	})\n" +
			"	return loading()\n" +
			"end\n" +
			"function scene.adv_init()\n" +
			"	loop = run_steps({\n" +
			"		function() return adv.window_open() end,\n" +
			"		function() return adv.figure_pos(0, 0, 120, -40, 0) end,\n" +
			"		function() return adv.show_message(0) end,\n" +
			"		function() return adv.wait_message() end,\n" +
			"		function() return adv.init_select(2) end,\n" +
			"		function() return adv.set_select(0, 1) end,\n" +
			"		function() return adv.set_select(1, 2) end,\n" +
			"		function() return adv.show_select() end,\n" +
			"		function() return adv.wait_select() end,\n" +
			"		function() answer = adv.get_select() return false end,\n" +
			"		function() return adv.show_message(3 + answer) end,\n" +
			"		function() return adv.wait_message() end,\n" +
			"		function() return adv.window_close() end,\n" +
			"	})\n" +
			"	return true\n" +
			"end\n" +
			"function scene.adv_loop() return loop() end\n" +
			"return scene\n";

		// a figure sheet: its atlas, then one type (normal) with its bust, no body and ten face and part patterns
		static readonly string FIGURE = "figure,AssetBundle/Figure/,atlas_0001,normal,normal,0,bust,none,0,0," +
			string.Concat(System.Linq.Enumerable.Repeat("p,face,0,0,,,,", 10));

		const string MESSAGES = "0,Rin,0,,Good morning.,1,Rin,0,,Left,2,Rin,0,,Right,3,Rin,0,,You went left.,4,Rin,0,,You went right.,";

		// The prefabs' animations: a curve that they play once, stopping at its end.
		static void Animations(GameObject root)
		{
			foreach (BaseAnimation animation in root.GetComponentsInChildren<BaseAnimation>(true))
			{
				Session.SetField(animation, "animation_", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
				Session.SetField(animation, "auto_stop_", true);
			}
		}

		// A file of the resource list as the game's downloader leaves it: in the local cache (temporaryCachePath), and listed
		// as loaded in the version list that it saves (JsonUtility's text of VersionData under persistentDataPath/save/).
		static void Downloaded(List<string> version_list, string path, string name, string text, bool is_platform = false)
		{
			string dir = UtilityIO.getLocalPath() + (is_platform ? UtilityIO.getLocalPlatform() : string.Empty) + path;
			Directory.CreateDirectory(dir);
			File.WriteAllText(dir + name, text);
			version_list.Add("{\"path\":\"" + path + "\",\"name\":\"" + name + "\",\"ver\":\"1\",\"is_load\":true}");
		}

		// What the player's `press NAME` does: a touch on the active object of that name, then a frame.
		static void Press(string name)
		{
			GameObject target = GameObject.Find(name);
			Assert.True(target != null, "no active object named " + name);
			UICamera.Click(target);
			EngineLoop.RunFrame();
		}

		static UILabel Label(Component owner, string field)
		{
			return Session.Field<UILabel>(owner, field);
		}

		[Fact]
		public void LuaScenePlacesItsFigureShowsItsMessagesTakesTheChoiceAndMovesOn()
		{
			GameSystem game_system = Stage.Start();
			var version_list = new List<string>();
			Downloaded(version_list, "data/story/", "adv_common.txt", COMMON);
			Downloaded(version_list, "data/story/", "story_test.event.txt", SCENE);
			Downloaded(version_list, "data/story/", "story_test_message.txt", MESSAGES);
			Downloaded(version_list, "data/figure/", "figure_0001.txt", FIGURE);
			Downloaded(version_list, "AssetBundle/Figure/", "atlas_0001", string.Empty, true);
			// the version list that the opening reads back
			string version_file = UtilityIO.getSavePath() + "save/Seven_Data_VersionData";
			Directory.CreateDirectory(Path.GetDirectoryName(version_file));
			File.WriteAllText(version_file, "{\"name\":\"android_c.csv\",\"list\":[" + string.Join(",", version_list) + "]}");
			try
			{
				game_system.version_data_ctrl.LoadData();
				Assert.True(EngineLoop.RunUntil(() => game_system.version_data_ctrl.is_end, 300));
				Assert.True(game_system.version_data_ctrl.is_load);
			}
			finally
			{
				File.Delete(version_file);
			}
			// the game-system prefab's fades, and the tip that its loading screen shows between scenes
			Animations(game_system.gameObject);
			game_system.tips_data.param_list.Add(new TipsData.Param { category = 10000, weight = 100 });

			// the Adventure scene: its SceneState makes the screen's prefab (the Player's, with the message window's parts), the
			// next part of the scene list; its animations play their curves
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "Adventure") Animations(Session.Field<GameObject>(Object.FindObjectOfType<SceneState>(), "prefab_adventure_main_"));
			};

			// as a story of the home, an episode or a quest's floor starts it: the story, then the scene after it
			AdventureDataSystem adventure = game_system.data_system.adventure_data_system;
			adventure.adventure_path = "data/story/";
			adventure.adventure_file = "story_test.event";
			QuestDataSystem quest = game_system.data_system.quest_data_system;
			quest.scene_count = 0;
			quest.scene_list.Clear();
			quest.scene_list.Add("Adventure");
			quest.scene_list.Add("Home");
			game_system.scene_ctrl.setScene("Adventure", false);

			AdventureLuaCtrl lua_ctrl = null;
			Assert.True(EngineLoop.RunUntil(() =>
			{
				AdventureMain main = Object.FindObjectOfType<AdventureMain>();
				lua_ctrl = main != null ? main.adventure_lua_ctrl : null;
				return lua_ctrl != null && lua_ctrl.is_load && !lua_ctrl.is_end;
			}, 900));

			MessageObj window = lua_ctrl.message_ctrl.message_obj;
			Assert.True(EngineLoop.RunUntil(() => window.is_message_end, 300));
			Assert.Equal("Good morning.", Label(window, "label_message_").text);
			Assert.Equal(new Vector3(120f, -40f, 0f), lua_ctrl.figure_ctrl.figure_model_list[0].transform.localPosition);

			Press("prefab_message_(Clone)/button_obj_");
			List<MessageSelectItem> items = Session.Field<List<MessageSelectItem>>(Session.Field<MessageSelect>(lua_ctrl.message_ctrl, "message_select_"), "item_list_");
			Assert.True(EngineLoop.RunUntil(() => items.Count == 2 && items.TrueForAll(item => item.gameObject.activeInHierarchy), 300));
			Assert.Equal(new[] { "Left", "Right" }, items.ConvertAll(item => Label(item, "label_select_").text));
			// the first choice that is shown is the one of that name that a press finds
			Press("MessageSelectItem(Clone)/frame_sprite_");

			Assert.True(EngineLoop.RunUntil(() => window.is_message_end && Label(window, "label_message_").text != "Good morning.", 300));
			Assert.Equal("You went left.", Label(window, "label_message_").text);

			Press("prefab_message_(Clone)/button_obj_");
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Home", 900));
		}
	}
}
