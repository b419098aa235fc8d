/*
 * Checks two story-script paths. CallMethod passes a string list to a stored Lua function, where
 * parameters without an argument arrive as nil and the stack stays balanced.
 * AdventureData.loadText parses flat comma-separated text into named commands with typed argument
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.QuestAdventure
{
	// The rules of the story scripts: the Lua loader's calls with arguments, and the text script's commands.
	public class AdventureScriptTests
	{
		[Fact]
		public void ScriptMethodCalledWithArgumentsAnswersItsOwnResult()
		{
			var script = new LuaScript();
			script.Init();
			script.LoadLua("return { is_named = function(name, other) return name == 'rin' and other == nil end }\n");
			script.CallLua();
			int is_named = script.StoreMethod("is_named");
			script.InitLua();
			int top = script.lua_state.GetTop();

			Assert.False(script.CallMethod(is_named, new List<string> { "mio" }));
			Assert.True(script.CallMethod(is_named, new List<string> { "rin" }));
			// A second argument makes other non-nil, so the name that passed alone now fails.
			Assert.False(script.CallMethod(is_named, new List<string> { "rin", "mio" }));
			Assert.Equal(top, script.lua_state.GetTop());
		}

		[Fact]
		public void TextScriptCommandsCarryTheArgumentsTheirStepsRead()
		{
			EngineLoop.Reset();
			AdventureData data = Session.SceneObject<AdventureData>("AdventureData");

			data.loadText(new AssetsDataLoad.AssetsData { text = "message_load,data/story/,story_01,show_message,3,0,set_bg,adventure/bg/,room,wait,0.5," });

			// message_load is not kept as a command; its name argument becomes the message data's
			// name. The other commands sort their arguments by type into int, string or float
			// lists.
			List<AdventureData.Command> commands = data.param.command_list_;
			Assert.Equal(new[] { "show_message", "set_bg", "wait" }, commands.ConvertAll(c => c.name_));
			Assert.Equal(new List<int> { 3, 0 }, commands[0].param_int_);
			Assert.Equal(new List<string> { "adventure/bg/", "room" }, commands[1].param_str_);
			Assert.Equal(new List<float> { 0.5f }, commands[2].param_float_);
			Assert.Equal("story_01", data.param.message_data_.name_);
		}
	}
}
