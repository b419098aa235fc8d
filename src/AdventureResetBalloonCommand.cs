/*
 * Runs a script command that resets scene 0's balloon through message_ctrl.resetBalloon, passing
 * the type read from param_int_[0].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureResetBalloonCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureResetBalloonCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int l_type = in_command.param_int_[ 0 ];
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, l_type ));
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}
	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_type )
	{
		in_adventure_ctrl.message_ctrl.resetBalloon( in_scene_no, in_type );
		
		// Finishes without yielding a frame, so is_end returns to true in the same frame the reset
		// is issued.
		yield break;
	}
}
