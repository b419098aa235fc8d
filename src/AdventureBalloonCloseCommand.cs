/*
 * Closes the speech balloon of scene 0 as a script command. The shared command is_end flag stays
 * false until the message controller reports that the close has finished.
 */
using System.Collections;
using UnityEngine;

// 吹き出し閉じ.

public class AdventureBalloonCloseCommand
{
	// Constructor.
	public				AdventureBalloonCloseCommand(){}

	public IEnumerator	commandCoroutine( AdventureData.Command in_command , AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl , 0 ) );
		in_adventure_ctrl.adventure_command.is_end = true;
		yield break;
	}

	public IEnumerator	coroutine( AdventureCtrl in_adventure_ctrl , int in_scene_no )
	{
		// 吹き出しを閉じる.
		in_adventure_ctrl.message_ctrl.balloonClose( in_scene_no );
		// Polls once per frame; if message_ctrl.is_end never turns true, neither this coroutine
		// nor the command ever finishes.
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
