/*
 * Runs tutorial Lua scripts with three C# libraries registered and turns what each script records
 * into delegates. For Condition and Prepare, the script queues checks or actions in
 * SystemFunctions, which are then popped as a single Func<bool> or Action. For Flow, every wait
 * step the script registers through AddCoroutine is collected into a list. The returned factory
 * builds a coroutine that waits for the target scene and an anchor holder, then runs the steps one
 * after another on the tutorial system.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;
using tm.Extensions;

namespace Tutorial
{
	public class LuaFunctions
	{
		SystemFunctions system_funcs;
		GuideFunctions guide_funcs;
		WaitFunctions wait_funcs;

		public LuaFunctions()
		{
			system_funcs = new SystemFunctions();
			guide_funcs = new GuideFunctions();
			// Both libraries report Flow steps back through AddCoroutine, which appends to the
			// list CallFlow has open.
			guide_funcs.add_coroutine_ = this.AddCoroutine;
			wait_funcs = new WaitFunctions();
			wait_funcs.add_coroutine_ = this.AddCoroutine;
		}
		
		class TutorialCoroutine
		{
			public readonly string function_name_;
			public readonly Func<IEnumerator> coroutine_caller_;

			public TutorialCoroutine(string function_name, Func<IEnumerator> coroutine_caller)
			{
				function_name_ = function_name;
				coroutine_caller_ = coroutine_caller;
			}
		}

		// Library List ////////////////////////////////////////////////

		private IEnumerable<ILuaLib> tutorial_libs()
		{
			yield return system_funcs;
			yield return guide_funcs;
			yield return wait_funcs;
		}


		// Call Methods ////////////////////////////////////////////////

		const string lua_method_condition = "Condition";
		const string lua_method_prepare = "Prepare";
		const string lua_method_flow = "Flow";

		public Func<bool> CallCondition(KeyValuePair<int, string> id_and_lua_text)
		{
			CallMethod(id_and_lua_text.Key.ToString(), id_and_lua_text.Value, lua_method_condition);

			return system_funcs.PopConditionDelegate();
		}

		public Func<bool> CallCondition(NewbieTutorialData newbie_data)
		{
			CallMethod(newbie_data.file_name, newbie_data.script, lua_method_condition);

			return system_funcs.PopConditionDelegate();
		}

		public Action CallPrepare(KeyValuePair<int, string> id_and_lua_text)
		{
			CallMethod(id_and_lua_text.Key.ToString(), id_and_lua_text.Value, lua_method_prepare);

			return system_funcs.PopPrepareDelegate();
		}

		public Action CallPrepare(NewbieTutorialData newbie_data)
		{
			CallMethod(newbie_data.file_name, newbie_data.script, lua_method_prepare);

			return system_funcs.PopPrepareDelegate();
		}

		List<TutorialCoroutine> temp_tutorial_coroutines_;

		public Func<IEnumerator> CallFlow(GuidanceData guidance_data, string script_body)
		{
			return CallFlow(guidance_data.file_name, guidance_data.target_scene, script_body);
		}

		public Func<IEnumerator> CallFlow(NewbieTutorialData newbie_data)
		{
			return CallFlow(newbie_data.file_name, newbie_data.target_scene, newbie_data.script);
		}
		
		private Func<IEnumerator> CallFlow(string file_name, string scene_name, string script_body)
		{
			// The list has to exist before the script runs, because AddCoroutine writes into it
			// during Flow; it is set back to null right after.
			temp_tutorial_coroutines_ = new List<TutorialCoroutine>();

			CallMethod(file_name, script_body, lua_method_flow);
			var coroutine_closure = temp_tutorial_coroutines_;
			temp_tutorial_coroutines_ = null;

			// Each call of the factory copies the captured list, so the factory can be invoked
			// more than once and each run walks its own list.
			return () => { return this.Flow(scene_name, new List<TutorialCoroutine>(coroutine_closure)); };
		}

		private void CallMethod(string file_name, string script_body, string method_name)
		{
			// A new LuaScript per call means no Lua state carries over between calls; C#-side
			// state in the libraries, such as pending delegates, persists until it is popped.
			var lua_script = new LuaScript();

			foreach(var lib in this.tutorial_libs())
			{
				lua_script.AddLib(lib.lib_name, lib.OpenLib);
			}

			lua_script.Init();

			// The chunk is executed first so its top-level functions exist before the named entry
			// point is fetched and called.
			lua_script.lua_state.L_DoString(script_body);

			GameSystem.instance.tutorial_system.LOG("Tutorial " + ("[ " + file_name + " ] " + method_name).Large() + " Method Calling", "green", false, null);

			var condition_method = lua_script.StoreMethod(method_name);
			lua_script.CallMethod(condition_method);
		}
		
		// Coroutine List ////////////////////////////////////////////////

		void AddCoroutine(string function_name, Func<IEnumerator> coroutine_caller)
		{
			// The current count gives this step's zero-based position in the flow.
			GameSystem.instance.tutorial_system.LOG(string.Format("Tutorial Flow {0:000}: {1} is called.", temp_tutorial_coroutines_.Count, function_name), "purple", false, null);

			temp_tutorial_coroutines_.Add(new TutorialCoroutine(function_name, coroutine_caller));
		}

		IEnumerator Flow(string target_scene_name, List<TutorialCoroutine> coroutines)
		{
			// Steps start only in the scene the script targets; until then the coroutine idles one
			// frame at a time.
			while(GameSystem.instance.scene_ctrl.current_scene.name_ != target_scene_name)
			{
				yield return null;
			}

			var tutorial_system = GameSystem.instance.tutorial_system;

			var anchor_holder = tutorial_system.GetAnchorHolder();
			while(anchor_holder == null)
			{
				yield return null;

				anchor_holder = tutorial_system.GetAnchorHolder();
			}

			tutorial_system.LOG("== FLOW READY ==");


			// Do coroutines
			int i = 0;
			while(i < coroutines.Count)
			{
				var current_coroutine = coroutines[i];

				tutorial_system.LOG(string.Format("Flow {0:000}: {1} starts.", i, current_coroutine.function_name_), "purple", false, null);

				// Each step runs to completion on the tutorial system before the next one begins,
				// so steps are strictly sequential.
				yield return GameSystem.instance.tutorial_system.StartCoroutine(current_coroutine.coroutine_caller_());

				tutorial_system.LOG(string.Format("Flow {0:000}: {1} has been finished.", i, current_coroutine.function_name_), "purple", false, null);

				++i;
			}

			tutorial_system.LOG("Flow finished".Red().Large()); 
		}
	}
}
