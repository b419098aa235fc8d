/*
 * Runs a script command that sets one figure's draw depth, taking the figure index from
 * param_int_[0] and the depth from param_int_[1].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureFigureDepthCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureFigureDepthCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int l_figure_id	= in_command.param_int_[ 0 ];
		int l_depth		= in_command.param_int_[ 1 ];
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, l_figure_id, l_depth ));
		
		// is_end turns true one frame after setDepth, before the trailing yield, so the command
		// counts as finished while this coroutine still runs one frame longer.
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}

	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, int in_depth )
	{
		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setDepth( in_depth );
		
		yield return null;
	}
}
