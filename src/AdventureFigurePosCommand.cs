/*
 * Places a figure at once: sets its layer flag, then assigns the first three float parameters as
 * its localPosition, with figure index and layer from the first two int parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigurePosCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		int layer						= in_command.param_int_[1];
		Vector3 pos						= new Vector3( in_command.param_float_[0], in_command.param_float_[1], in_command.param_float_[2] );

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, layer, pos ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, int in_layer, Vector3 in_pos )
	{
		// The flag passed to setLayer is true only when in_layer is 0.
		in_adventure_ctrl.figure_ctrl.setLayer( in_figure_id, ( in_layer == 0 ) );
		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].transform.localPosition = in_pos;

		yield return null;
	}
	
}
