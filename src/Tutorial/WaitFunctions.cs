/*
 * Provides the TutorialWait Lua library. Each of its functions queues one coroutine step through
 * add_coroutine_ instead of waiting immediately, capturing its arguments when the script runs. A
 * step waits for a fade, a screen tap, a button tap, a time or frame count, or the end of a
 * communication. Most steps switch the button system to Tutorial state while waiting and restore
 * the earlier state afterwards. RegistCommunication and Communication pair through reserved ids:
 * the register step stores a completion check under the id, and the wait step polls that check and
 * then removes it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UniLua;
using Common.UI;

namespace Tutorial
{
	public class WaitFunctions : ILuaLib
	{
		public Action<string, Func<IEnumerator>> add_coroutine_;
		/// <summary>
		/// Maps ids handed to Lua by RegistCommunication to checks that turn true once that
		/// communication has ended.
		/// </summary>
		Dictionary<int, Func<bool>> waiting_communication_dictionary_ = new Dictionary<int, Func<bool>>();
		int reserveID_count = 0;

		public string lib_name 
		{ 
			get
			{
				return "TutorialWait";
			}
		}
		public int OpenLib(ILuaState lua)
		{
			lua.L_NewLib(new[] {
				new NameFuncPair( "FadeIn", WaitFadeIn ),
				new NameFuncPair( "TapScreen", WaitTapScreen ),
				new NameFuncPair( "TapButton", WaitTapButton ),
				new NameFuncPair( "Interval", Interval ),
				new NameFuncPair( "Frame", Frame ),
				new NameFuncPair( "RegistCommunication", RegistCommunication),
				new NameFuncPair( "Communication", WaitCommunication)
			});
			return 1;
		}

		private TutorialSystem tutorial_system{ get { return GameSystem.instance.tutorial_system; } }
		private ButtonSystem button_system{ get { return GameSystem.instance.button_system; } }
		private ButtonManager button_manager{ get { return GameSystem.instance.button_manager; } }

		#region FadeIn
		private int WaitFadeIn(ILuaState lua)
		{
			add_coroutine_("Wait fade in", WaitFadeIn);

			return 1;
		}

		IEnumerator WaitFadeIn()
		{
			LogBlue("Waiting fade Started.");
			var sys_fade = GameSystem.instance.fade;

			// The wait ends only when the fade system reports both is_fade and is_end.
			while( !(sys_fade.is_fade && sys_fade.is_end) )
			{
				yield return null;
			}

			LogBlue("Waiting Fade ended.");
		}
		#endregion

		#region TapScreen
		private int WaitTapScreen(ILuaState lua)
		{
			// The tap delay is read when the script runs, not when the step starts.
			float tap_delay = tutorial_system.tap_delay;

			add_coroutine_("Wait tap screen", () => {return WaitTapScreen(tap_delay);} );

			return 1;
		}

		IEnumerator WaitTapScreen(float tap_delay)
		{
			var origin_state = button_system.state;
			button_system.state = ButtonState.Tutorial;

			bool tap_flag = false;
			// Restoring the state inside the callback gives normal buttons back control at the
			// moment of the tap.
			Action callback = () =>
			{
				tap_flag = true;
				button_system.state = origin_state;
			};
			var target_button = button_manager.GetButton("TUTORIAL_MASK");
			TutorialTapCallbacker callbacker = null;

			Transform instantly_spawned = null;
			// If no mask button is registered, one is spawned for this step and despawned after
			// the tap.
			if(target_button == null)
			{
				// Force spawn mask
				tutorial_system.LOG("Instantly spawned");
				instantly_spawned = tutorial_system.SpawnRequest("TutorialMask", 5);
				target_button = button_manager.GetButton("TUTORIAL_MASK");
			}

			// The callbacker is attached only after the delay, so taps made before the delay ends
			// do not finish the step.
			yield return new WaitForSeconds(tap_delay);

			callbacker = target_button.gameObject.AddComponent<TutorialTapCallbacker>();
			callbacker.callback_ = callback;
			
			while(!tap_flag)
			{
				yield return null;
			}

			GameObject.Destroy(callbacker);
			if(instantly_spawned != null)
			{
				// Instant Spawned Mask is deleted
				tutorial_system.LOG("Instantly despawned");
				tutorial_system.DespawnRequest(instantly_spawned);
			}

			tutorial_system.LOG("Screen has been tapped.");

			yield return null;
		}
		#endregion

		#region Button Tap
		private int WaitTapButton(ILuaState lua)
		{
			var button_names = LuaUtility.ParamsToStringList(lua);
			// The joined names only label the log, for example buttons A and B become "A,B".
			var button_names_aggregated = button_names.Aggregate<string>((arg1, arg2)=>{return arg1 + ',' + arg2;});

			float tap_delay = tutorial_system.tap_delay;

			add_coroutine_("Wait tap button " + button_names_aggregated, () => {return WaitTapButton(button_names, tap_delay);});

			return 1;
		}

		IEnumerator WaitTapButton(List<string> button_names, float tap_delay)
		{
			var origin_state = button_system.state;
			button_system.state = ButtonState.Tutorial;

			bool tap_flag = false;
			Action callback = () =>
			{
				tap_flag = true;
				button_system.state = origin_state;
			};
			var added_callbackers = new List<TutorialTapCallbacker>();
			foreach(var button_name in button_names)
			{
				Common.UI.Button target_button = null;

				// A name starting with "/" is looked up as a scene path with GameObject.Find; any
				// other name goes through the button manager. Either way, the step waits frame by
				// frame until the button exists.
				if(button_name.StartsWith("/"))
				{
					while(target_button == null)
					{
						var go = GameObject.Find(button_name);
						if(go != null)
						{
							target_button = go.GetComponent<Common.UI.Button>();
						}

						if(target_button == null)
						{
							yield return null;
						}
					}
				}
				else
				{
					target_button = GetButtonFromManager(button_name);

					while(target_button == null)
					{
						yield return null;
						target_button = GetButtonFromManager(button_name);
					}
				}

				// The delay is paid once per button: with two buttons and a 0.5 second delay, the
				// first becomes tappable after 0.5 seconds and the second after 1 second, plus any
				// lookup time.
				yield return new WaitForSeconds(tap_delay);

				tutorial_system.LOG("Tutorial waiting button has been increased. ", "purple", false, target_button.gameObject);
				var callbacker = target_button.gameObject.AddComponent<TutorialTapCallbacker>();
				callbacker.callback_ = callback;
				added_callbackers.Add(callbacker);
			}

			// All buttons share one callback, so tapping any one of them ends the step, and then
			// every added callbacker is removed.
			while(!tap_flag)
			{
				yield return null;
			}

			tutorial_system.LOG("Tutorial button " + string.Join(",", button_names.ToArray()) + " has been tapped.");
			added_callbackers.ForEach(callbacker => {GameObject.Destroy(callbacker);});
		}

		Common.UI.Button GetButtonFromManager(string button_name)
		{
			if(!button_name.Contains("/"))
			{
				return button_manager.GetButton(button_name);
			}

			// For a path such as "Panel/Ok", only buttons named "Ok" are considered; if several
			// match, their parent chains decide, and the first one that fits wins.
			var pure_button_name = button_name.Split('/').Last();
			var matched_buttons = button_manager.button_list.Where(button => {return button.gameObject.name == pure_button_name;}).ToList();

			switch(matched_buttons.Count) 
			{
			case 0:
				return null;

			case 1:
				return matched_buttons[0];

			default:
				var hierarchy_match_buttons = matched_buttons.Where(button => {return IsHierarchyMatch(button.transform, button_name);});

				if(hierarchy_match_buttons.Any())
				{
					var found_button = hierarchy_match_buttons.First();
					return found_button;
				}

				return null;
			}
		}

		bool IsHierarchyMatch(Transform target, string hierarchy)
		{
			// Drops the button's own name and walks parents from nearest up; a path longer than
			// the real parent chain does not match.
			var reversed_hierarchy_names = hierarchy.Split('/').Reverse().Skip(1);
			var button_transform = target.transform;
			foreach(var hierarchy_name in reversed_hierarchy_names)
			{
				// For "Root/Panel/Ok", the parent must be Panel and its parent must be Root;
				// anything above Root is not checked.
				if(button_transform.parent != null && button_transform.parent.name == hierarchy_name)
				{
					button_transform = button_transform.parent;

					continue;
				}
				else
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		#region Time Wait
		int Interval(ILuaState lua)
		{
			// Lua 関数の引数から値を取得する
			float wait_seconds = (float)lua.L_CheckNumber(1);
			// A true second argument leaves the button state untouched during the wait.
			bool button_state_as_is = lua.ToBoolean(2);
			add_coroutine_(string.Format("Interval {0} seconds", wait_seconds), () => {return Interval(wait_seconds, button_state_as_is);});

			return 1;	// 戻り値の数(C# における return)
		}

		IEnumerator Interval(float wait_seconds, bool button_state_as_is)
		{
			var origin_state = button_system.state;
			if(!button_state_as_is)
			{
				button_system.state = ButtonState.Tutorial;
			}

			yield return new WaitForSeconds(wait_seconds);

			if(!button_state_as_is)
			{
				button_system.state = origin_state;
			}
		}

		int Frame(ILuaState lua)
		{
			// Lua 関数の引数から値を取得する
			int wait_frames = lua.L_CheckInteger(1);
			bool button_state_as_is = lua.ToBoolean(2);
			add_coroutine_(string.Format("Frame {0} frames", wait_frames), () => {return Frame(wait_frames, button_state_as_is);});

			return 1;	// 戻り値の数(C# における return)
		}

		IEnumerator Frame(int num_frame, bool button_state_as_is)
		{
			var origin_state = button_system.state;
			if(!button_state_as_is)
			{
				button_system.state = ButtonState.Tutorial;
			}

			// A frame count of zero or less finishes without yielding.
			for(int i = 0; i < num_frame; ++i)
			{
				yield return null;	
			}


			if(!button_state_as_is)
			{
				button_system.state = origin_state;
			}
		}
		#endregion

		#region Communication
		private int RegistCommunication(ILuaState lua)
		{
			string target_communication = lua.L_CheckString(1);
			// Ids start at 1 and increase with every registration this instance serves; the id is
			// pushed back to Lua so the script can pass it to Communication.
			int callback_reserved_id = ++reserveID_count;

			add_coroutine_("RegistCommunication " + target_communication, () => {return RegistCommunicationCoroutine(callback_reserved_id, target_communication);});
			
			lua.PushInteger(callback_reserved_id);
			return 1;	// 戻り値の数(C# における return)
		}

		IEnumerator RegistCommunicationCoroutine(int reserved_id, string communication_name)
		{
			tutorial_system.LOG("Communication : " + communication_name + " registed.", "purple", false, null);
			if(communication_name == null)
			{
				waiting_communication_dictionary_.Add( reserved_id, () => {return true;} );
				yield break;
			}

			bool communication_ended = false;
			// The closure captures communication_ended, so the callback registered with the
			// tutorial system flips the flag that this check reads.
			waiting_communication_dictionary_.Add( reserved_id, () => {return communication_ended;} );
			tutorial_system.RegistCallback_OnCommunicationEnded(communication_name, () => {communication_ended = true;});

			yield break;
		}

		private int WaitCommunication(ILuaState lua)
		{
			int target_wait_delegate_id = lua.L_CheckInteger(1);

			add_coroutine_("Wait Communication", () => {return CommunicationCoroutine(target_wait_delegate_id);});

			return 1;	// 戻り値の数(C# における return)
		}

		IEnumerator CommunicationCoroutine(int target_waiting_delegate_id)
		{
			// The id must already be registered by its register step, or the dictionary lookup
			// throws KeyNotFoundException.
			var waiting_delegate = waiting_communication_dictionary_[target_waiting_delegate_id];
			while(!(waiting_delegate()))
			{
				yield return null;
			}

			tutorial_system.LOG("Waiting Communication Finished. : " + target_waiting_delegate_id.ToString(), "blue", true);

			// Removing the entry means each id serves a single wait.
			waiting_communication_dictionary_.Remove(target_waiting_delegate_id);
		}
		#endregion


		void LogBlue(string message)
		{
			tutorial_system.LOG( "*Tutorial*" + message, "blue", true );
		}
	}
}
