/*
 * Opens a speech balloon using the first three integer parameters of a script command, then waits
 * frame by frame until the message controller reports is_end, keeping the shared command is_end
 * flag false meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 吹き出し開く.

public class AdventureBalloonOpenCommand
{
	// Constructor.
	public				AdventureBalloonOpenCommand(){}

	public IEnumerator	commandCoroutine( AdventureData.Command in_command , AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		int			balloon_id = in_command.param_int_[0];
		int			type = in_command.param_int_[1];
		int			flip = in_command.param_int_[2];
		// Scene 0 and message id -1 are fixed for script use; param_int_ must hold at least three
		// entries or the indexing above throws.
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl , 0 , balloon_id , type , flip , -1/* null */ ) );
		in_adventure_ctrl.adventure_command.is_end = true;
		yield break;
	}

	public IEnumerator	coroutine( AdventureCtrl in_adventure_ctrl , int in_scene_no , int in_balloon_id , int in_type , int in_flip , int in_message_id )
	{
		// 吹き出しを開く.
		in_adventure_ctrl.message_ctrl.balloonOpen( in_scene_no , in_balloon_id , in_type , in_flip , in_message_id );
		while( true )
		{
			if( in_adventure_ctrl.message_ctrl.is_end == true )
			{
				break;
			}
			yield return null;
		}

		yield break;
	}
}
