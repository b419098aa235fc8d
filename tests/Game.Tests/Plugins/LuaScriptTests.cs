/*
 * Drives LuaScript in the order the game uses: Init, a chunk loaded by LoadLua and run by CallLua,
 * C# libraries added through OpenLibs or AddLib, table functions kept by StoreMethod, InitLua,
 * then CallMethod, which answers the Lua function's boolean. PlayCommand shows how a Lua loop
 * polls one C# command until the coroutine it started has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniLua;
using UnityEngine;
using Xunit;

namespace Game.Tests.Plugins
{
	// The game's Lua loader (LuaScript) and command driver (LuaScriptCtrl) over the UniLua stand-in.
	public class LuaScriptTests
	{
		// A command as the game writes them: the first call starts its work on the controller's
		// coroutines, and each call answers true while the work runs.
		class PlayCommand
		{
			public LuaScriptCtrl ctrl_;
			public List<string> played_ = new List<string>();
			public int frames_ = 0;
			IEnumerator enumerator_ = null;
			bool running_ = false;

			/// <summary>
			/// Pushes one boolean, true while the coroutine runs. Only a call that finds no
			/// enumerator reads the arguments, so later polls in the same play ignore theirs.
			/// </summary>
			public int command(ILuaState lua)
			{
				if (enumerator_ == null)
				{
					int frames = lua.L_CheckInteger(1);
					played_ = LuaUtility.ParamsToStringList(lua, 2);
					running_ = true;
					enumerator_ = Play(frames);
					ctrl_.SetLuaCoroutine(enumerator_, () => { running_ = false; }, true);
				}
				lua.PushBoolean(running_);
				// Once false has been reported, the enumerator is cleared so that the next call
				// starts a new play rather than answering false forever.
				if (!running_)
				{
					enumerator_ = null;
				}
				return 1;
			}

			IEnumerator Play(int frames)
			{
				// Each resumed step adds one frame, so a request for 3 frames leaves frames_ at 3
				// when the coroutine ends.
				for (int i = 0; i < frames; ++i)
				{
					++frames_;
					yield return null;
				}
			}
		}

		[Fact]
		public void SceneScriptPollsItsCommandUntilTheWorkEnds()
		{
			EngineLoop.Reset();
			var play = new PlayCommand();
			play.ctrl_ = Session.SceneObject<LuaScriptCtrl>("lua");
			var script = new LuaScript();
			script.Init();
			script.LoadLua(
				"local scene = {}\n" +
				"function scene.adv_loop()\n" +
				"	return not adv.play(7 / 2, 'door', 2 / 2)\n" +
				"end\n" +
				"return scene\n");
			script.CallLua();
			script.OpenLibs("adv", lua =>
			{
				lua.L_NewLib(new[] { new NameFuncPair("play", play.command) });
				return 1;
			});
			int loop = script.StoreMethod("adv_loop");
			script.InitLua();

			// The first call starts the play and sees it running, so the loop returns not true,
			// which is false. Polling turns true once the completion callback clears running_.
			Assert.False(script.CallMethod(loop));
			Assert.True(EngineLoop.RunUntil(() => script.CallMethod(loop), 30));

			// Numbers reach C# as Lua 5.2 gave them: 3.5 cut to 3, and 1.0 written "1".
			Assert.Equal(3, play.frames_);
			Assert.Equal(new List<string> { "door", "1" }, play.played_);
		}

		[Fact]
		public void TutorialScriptRequiresItsLibraryAndRunsTheMethod()
		{
			var calls = new List<int>();
			var script = new LuaScript();
			script.AddLib("guide", lua =>
			{
				lua.L_NewLib(new[] { new NameFuncPair("show", l => { calls.Add(l.L_CheckInteger(1)); return 0; }) });
				return 1;
			});
			script.Init();

			// L_DoString answers false on success. The chunk reaches guide through require because
			// AddLib ran before Init.
			Assert.False(script.lua_state.L_DoString(
				"local guide = require('guide')\n" +
				"return { Flow = function() guide.show(4) guide.show(5) end }\n"));
			script.CallMethod(script.StoreMethod("Flow"));

			Assert.Equal(new List<int> { 4, 5 }, calls);
		}

		[Fact]
		public void CommandErrorsAreLoggedAndTheStateGoesOn()
		{
			var script = new LuaScript();
			script.Init();
			script.LoadLua(
				"return {\n" +
				"	crash = function() adv.boom() return true end,\n" +
				"	wrong = function() adv.name({}) return true end,\n" +
				"	ok = function() return adv.name(7) == 'name 7' end,\n" +
				"}\n");
			script.CallLua();
			script.OpenLibs("adv", lua =>
			{
				lua.L_NewLib(new[]
				{
					new NameFuncPair("boom", l => { throw new System.InvalidOperationException("no scene"); }),
					new NameFuncPair("name", l => { l.PushString("name " + l.L_CheckString(1)); return 1; }),
				});
				return 1;
			});
			int crash = script.StoreMethod("crash");
			int wrong = script.StoreMethod("wrong");
			int ok = script.StoreMethod("ok");
			script.InitLua();
			int top = script.lua_state.GetTop();

			// boom throws a C# exception, and name({}) fails L_CheckString on a table. Each is
			// expected to give exactly one Error line, not an exception out of CallMethod.
			string log = Session.ErrorLog(() =>
			{
				script.CallMethod(crash);
				script.CallMethod(wrong);
			});
			var errors = log.Split('\n').Where(line => line.StartsWith("Error: ")).ToList();

			Assert.Equal(2, errors.Count);
			Assert.Equal(top, script.lua_state.GetTop());
			Assert.True(script.CallMethod(ok));
			Assert.Throws<System.Exception>(() => script.LoadLua("return {"));
		}
	}
}
