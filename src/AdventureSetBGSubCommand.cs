/*
 * Starts loading the sub background from param_str_[0] and [1] through bg_ctrl.loadSub and
 * releases the command one frame later. Unlike the main background command, it does not wait on
 * bg_ctrl.is_end.
 */
using UnityEngine;
using System.Collections;

public class AdventureSetBGSubCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, in_command.param_str_[0], in_command.param_str_[1]));
		
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}
	
	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, string in_path, string in_name)
	{
		in_adventure_ctrl.bg_ctrl.loadSub(in_path, in_name);
		
		yield return null;
	}
}
