/*
 * Waits a delay in seconds, then calls endMouthVoice on the figure at index param_int_[0], keeping
 * adventure_command.is_end false for the whole wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureMouthVoiceStopWaitCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		float time						= in_command.param_float_[1];

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, time ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, float in_time )
	{
		// WaitForSeconds counts scaled game time, so the delay stretches or stalls with
		// Time.timeScale.
		yield return new WaitForSeconds( in_time );

		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].endMouthVoice();

		yield break;
	}
	
}
