/*
 * Sets adventure_command.is_end to false, runs the nested coroutine with the first string
 * parameter as in_bg_name, and sets the flag to true once that coroutine, which only yields one
 * frame, completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureBGModelDownloadCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, in_command.param_str_[ 0 ] ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, string in_bg_name )
	{
		yield return null;
	}
}
