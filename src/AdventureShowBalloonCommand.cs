/*
 * Runs a script command that starts a balloon in scene 0 through message_ctrl.balloonPlay, passing
 * the balloon id, message id and auto flag from param_int_[0..2] plus a wait value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureShowBalloonCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureShowBalloonCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int		l_balloon_id	= in_command.param_int_[ 0 ];
		int		l_message_id	= in_command.param_int_[ 1 ];
		int		l_auto			= in_command.param_int_[ 2 ];
		// The wait is read from param_float_ index 3, not index 0.
		float	l_wait			= in_command.param_float_[ 3 ];
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, l_balloon_id, l_message_id, l_auto, l_wait ));
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}
	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_balloon_id, int in_message_id, int in_auto, float in_wait  )
	{
		in_adventure_ctrl.message_ctrl.balloonPlay( in_scene_no, in_balloon_id, in_message_id, in_auto, in_wait );
		// is_end turns true one frame after balloonPlay is called, without waiting for the
		// message; AdventureWaitBalloonCommand polls message_ctrl.is_end for that.
		yield return null;
	}
}
