/*
 * Slides one figure from its current localPosition to a target in equal per-frame steps after
 * setting its layer flag; index, layer and frame count come from the int parameters, the target
 * from the first three floats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureMoveCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		int layer						= in_command.param_int_[1];
		int frame						= in_command.param_int_[2];
		Vector3 end_pos					= new Vector3( in_command.param_float_[0], in_command.param_float_[1], in_command.param_float_[2] );

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, layer, frame, end_pos ) );

		yield return null;

		in_adventure_ctrl.adventure_command.is_end = true;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, int in_layer, int in_frame, Vector3 in_end_pos )
	{
		Vector3 now_pos					= in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].transform.localPosition;
		// Example: x 0 to 30 over 3 frames gives a step of 10, so 10, 20, 30; with in_frame 0 the
		// step is not finite, but the loop exits before applying it and the figure stays put.
		Vector3 move					= ( in_end_pos - now_pos ) / in_frame;

		in_adventure_ctrl.figure_ctrl.setLayer( in_figure_id, ( in_layer == 0 ) );

		while( true )
		{
			-- in_frame;
			if( in_frame < 0 )
			{
				break;
			}

			in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].transform.localPosition += move;

			yield return null;
		}
	}
	
}
