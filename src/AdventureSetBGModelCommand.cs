/*
 * Loads the background model named by param_str_[0]. It holds the command until bg_ctrl.is_end
 * turns true, and then for one frame more.
 */
using UnityEngine;
using System.Collections;

public class AdventureSetBGModelCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, in_command.param_str_[0]));
		
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}
	
	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, string in_bg_name)
	{
		in_adventure_ctrl.bg_ctrl.loadModel(in_bg_name);
		
		while (true)
		{
			// This is the same per-frame poll of bg_ctrl.is_end that the main background load
			// uses.
			if (in_adventure_ctrl.bg_ctrl.is_end)
			{
				break;
			}

			yield return null;
		}
		
		yield return null;
	}
}
