/*
 * Calls setType on the figure at index param_int_[0] of figure_ctrl.figure_model_list with the
 * type in param_int_[1]; one frame passes in the nested coroutine and one more after
 * adventure_command.is_end turns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFigureTypeCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int figure_id					= in_command.param_int_[0];
		int type						= in_command.param_int_[1];

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, figure_id, type ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_figure_id, int in_type )
	{
		in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setType( in_type );

		yield return null;
	}
	
}
