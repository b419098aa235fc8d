/*
 * Sets the position of a speech balloon from a command's first integer parameter (the balloon id)
 * and its first three float parameters, always in scene 0 when run as a script command.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 吹き出し設定.

public class AdventureBalloonPosCommand
{
	// Constructor.
	public				AdventureBalloonPosCommand(){}

	public IEnumerator	commandCoroutine( AdventureData.Command in_command , AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		int			balloon_id = in_command.param_int_[0];
		Vector3		pos = new Vector3( in_command.param_float_[0] , in_command.param_float_[1] , in_command.param_float_[2] );
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl , 0 , balloon_id , pos ) );
		in_adventure_ctrl.adventure_command.is_end = true;
		yield break;
	}

	public IEnumerator	coroutine( AdventureCtrl in_adventure_ctrl , int in_scene_no , int in_balloon_id , Vector3 in_pos )
	{
		// 吹き出し位置設定.
		in_adventure_ctrl.message_ctrl.balloonPos( in_scene_no , in_balloon_id , in_pos );
		// Unlike the open and close commands, nothing here waits on message_ctrl.is_end, so the
		// command's is_end is restored as soon as this coroutine ends.
		yield break;
	}
}
