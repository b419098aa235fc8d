/*
 * Sets the rotation of a speech balloon to a vector built from a command's three float parameters,
 * targeting the balloon id in param_int_[0] and scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 吹き出し回転.

public class AdventureBalloonRotCommand
{
	// Constructor.
	public				AdventureBalloonRotCommand(){}

	public IEnumerator	commandCoroutine( AdventureData.Command in_command , AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		int			balloon_id = in_command.param_int_[0];
		Vector3		rot = new Vector3( in_command.param_float_[0] , in_command.param_float_[1] , in_command.param_float_[2] );
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl , 0 , balloon_id , rot ) );
		in_adventure_ctrl.adventure_command.is_end = true;
		yield break;
	}
	
	public IEnumerator	coroutine( AdventureCtrl in_adventure_ctrl , int in_scene_no , int in_balloon_id , Vector3 in_rot )
	{
		// 吹き出し回転設定.
		in_adventure_ctrl.message_ctrl.balloonRot( in_scene_no , in_balloon_id , in_rot );
		// The rotation is handed over in one call with no wait on message_ctrl, so the command
		// completes right after it.
		yield break;
	}
}
