/*
 * Runs enumerators as coroutines on this component, each wrapped so that one frame after it
 * finishes its callback runs when is_call_ is set, and its entry then leaves command_list_.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LuaScriptCtrl : MonoBehaviour {

	public List<CommandData> command_list_ = new List<CommandData>();

	[System.Serializable]
	public class CommandData
	{
		public IEnumerator play_;
		public IEnumerator enumerator_;
		public System.Action callback_;
		public bool is_call_ = true;
	}
	
	public int SetLuaCoroutine(IEnumerator in_enumerator, System.Action in_callback, bool in_is_call = true)
	{
		// The returned number is the list's count before this entry is added; because finished
		// entries are removed, the same number can come back later.
		int step = command_list_.Count;
		CommandData data = new CommandData ();
		data.enumerator_ = in_enumerator;
		data.callback_ = in_callback;
		data.is_call_ = in_is_call;
		data.play_ = LuaCoroutine (data);
		command_list_.Add (data);
		StartCoroutine (data.play_);
		return step;
	}
	
	public IEnumerator LuaCoroutine(CommandData in_command)
	{
		yield return StartCoroutine(in_command.enumerator_);
		yield return null;
        if (in_command.is_call_ && in_command.callback_ != null)
        {
            in_command.callback_();
        }
        command_list_.Remove (in_command);
	}

	public void stop()
	{
		// Stops the inner enumerator of each tracked entry, then empties the list.
		foreach (var com in command_list_)
		{
			StopCoroutine(com.enumerator_);
		}
		command_list_.Clear();
	}
}
