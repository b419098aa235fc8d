/*
 * Runs a script command that sets one figure's color at once, using the figure index in
 * param_int_[0] and the RGBA value in param_float_[0..3].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureFigureColCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureFigureColCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int 	figure_id	= in_command.param_int_[ 0 ];
		
		
		Color col = new Color( 
								in_command.param_float_[ 0 ],
								in_command.param_float_[ 1 ],
								in_command.param_float_[ 2 ],
								in_command.param_float_[ 3 ]
								);
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, col ));
		
		// is_end is set only after this extra frame, so the next command waits this frame plus the
		// one yielded in coroutine.
		yield return null;
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}
	
	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, Color in_col )
	{
		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setColor( in_col );
		yield return null;
	}
}
