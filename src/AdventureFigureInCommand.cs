/*
 * Runs a script command that slides one figure along local x from a start to an end position over
 * a time in seconds, read from param_float_[0..2], and sets is_end true one frame after the slide
 * completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureFigureInCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureFigureInCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		int		figure_id	= in_command.param_int_[ 0 ];
		float	start		= in_command.param_float_[ 0 ];
		float	end			= in_command.param_float_[ 1 ];
		float	time		= in_command.param_float_[ 2 ];
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( 
																in_adventure_ctrl,
																figure_id,
																start,
																end,
																time ));
		yield return null;
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}
	
	public IEnumerator coroutine( 
									AdventureCtrl in_adventure_ctrl, 
									int in_figure_id,
									float in_start,
									float in_end,
									float in_time
									)
	{
		Transform obj_trans = in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].transform;
    	
		obj_trans.localPosition = new Vector3( 
												in_start,
												0.0f,
												0.0f);
		
		// Converts seconds to frames at 30 per second, truncating; e.g. 0.5 s gives 15 frames,
		// each moving (end - start) / 15.
		int frame = ( int )( ( 30.0f ) * in_time ); 
		
		float move = ( in_end - in_start ) / frame;
		
		while( true )
		{
			frame--;
			
			// A time under 1/30 s gives 0 frames, so the loop never runs and the figure jumps to
			// the end.
			if( frame < 0 )
			{
				break;
			}
			
			Vector3 obj_pos = obj_trans.localPosition;
			
			Vector3 pos = new Vector3( 
										obj_pos.x + move,
										obj_trans.localPosition.y,
										obj_trans.localPosition.z
										);
										
        	obj_trans.localPosition = pos;
			
			yield return null;
		}
		
		// Snaps to the exact end and zeroes y and z, removing any drift from the repeated float
		// additions.
		obj_trans.localPosition = new Vector3( 
												in_end,
												0.0f,
												0.0f);
		
		yield return null;
	}
}
