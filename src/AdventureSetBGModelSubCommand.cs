/*
 * Calls the same bg_ctrl.loadModel as AdventureSetBGModelCommand but never polls bg_ctrl.is_end.
 * The command therefore ends one frame after the load starts, whether or not the load has
 * finished.
 */
using UnityEngine;
using System.Collections;

public class AdventureSetBGModelSubCommand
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
		
		yield return null;
	}
}
