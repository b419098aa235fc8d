/*
 * Starts mouth animation with playMouth on the figure whose index in figure_ctrl.figure_model_list
 * is the first int parameter, keeping adventure_command.is_end false until the call is made and
 * yielding one frame after setting it true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureMouthPlayCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id )
	{
		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].playMouth();

		yield break;
	}
	
}
