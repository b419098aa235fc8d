/*
 * Loads the main background from param_str_[0] and [1]. It keeps is_end false until bg_ctrl.is_end
 * reports that the load is done, plus one extra frame.
 */
using UnityEngine;
using System.Collections;

public class AdventureSetBGCommand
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
		in_adventure_ctrl.bg_ctrl.loadMain(in_path, in_name);
		
		while (true)
		{
			// This is polled once per frame; if the load is already done on the first check, the
			// loop breaks without yielding.
			if (in_adventure_ctrl.bg_ctrl.is_end)
			{
				break;
			}
			
			yield return null;
		}
		
		yield return null;
	}
}
