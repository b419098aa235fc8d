/*
 * Ends the message for scene 0 on in_adventure_ctrl.message_ctrl as an adventure command:
 * commandCoroutine clears adventure_command.is_end, waits for the nested coroutine, which calls
 * endMessage and stops without yielding a frame, then sets the flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///メッセージの終了
///</summary>
//==============================================================
public class AdventureEndMessageCommand
{
	/// <summary>
	/// No parameters are read from in_command, and no frame is yielded after is_end becomes true,
	/// so the command ends as soon as the flag is set.
	/// </summary>
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//コマンド開始の処理
		in_adventure_ctrl.adventure_command.is_end = false;
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0 ) );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		in_adventure_ctrl.adventure_command.is_end = true;
		//==============================================================
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no )
	{
		//==============================================================
		//メッセージの終了
		{
			in_adventure_ctrl.message_ctrl.endMessage( in_scene_no );
		}
		//==============================================================
		yield break;		
	}
}
