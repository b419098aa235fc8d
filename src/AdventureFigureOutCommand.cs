/*
 * Slides a figure along x to a target over a time in seconds, with y and z held at 0, then snaps
 * it to the target and sets is_active to false; figure index is the first int parameter, target
 * and time the first two floats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureOutCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		float end						= in_command.param_float_[0];
		float time						= in_command.param_float_[1];

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, end, time ) );

		in_adventure_ctrl.adventure_command.is_end = true;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, float in_end, float in_time )
	{
		Transform obj_trans			= in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].transform;
		float start					= obj_trans.localPosition.x;

		// Fixed 30 steps per second, truncated: 0.5 gives 15 frames, 0.02 gives 0, which skips the
		// loop and jumps straight to in_end.
		int frame	= ( int ) ( 30.0f * in_time );


		float move	= ( in_end - start ) / ( float ) frame;

		obj_trans.localPosition = new Vector3( start, 0.0f, 0.0f );

		while( true )
		{
			-- frame;
			if( frame < 0 )
			{
				break;
			}

			Vector3 pos					= new Vector3( obj_trans.localPosition.x + move, obj_trans.localPosition.y, obj_trans.localPosition.z );
			obj_trans.localPosition = pos;

			yield return null;
		}

		obj_trans.localPosition = new Vector3( in_end, 0.0f, 0.0f );

		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].is_active = false;
		yield return null;
	}
}
