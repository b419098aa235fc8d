/*
 * Runs a script command that mirrors one figure horizontally or clears its mirroring, with the
 * figure index in param_int_[0] and the flip flag in param_int_[1].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureFigureFlipCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureFigureFlipCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int l_figure_id	= in_command.param_int_[ 0 ];
		int l_flip		= in_command.param_int_[ 1 ];
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, l_figure_id, l_flip ));
		
		// Keeps is_end false for one more frame after the frame spent on the flip.
		yield return null;
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}

	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, int in_flip )
	{
		// Only a flag of exactly 1 flips; 0, 2 or any other value restores the unflipped sprite.
		if( in_flip == 1 )
		{
			in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setFlip( UIBasicSprite.Flip.Horizontally );
		}
		else
		{
			in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setFlip( UIBasicSprite.Flip.Nothing );
		}
		
		yield return null;
	}
}
