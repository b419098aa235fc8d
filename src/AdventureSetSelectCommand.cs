/*
 * Registers a selection entry on message_ctrl for scene 0, reading a message id and a select id
 * from the first two int parameters. The nested coroutine makes the call and stops at once, and
 * adventure_command.is_end turns true with no frame yielded after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///セレクトしたものを登録する
///</summary>
//==============================================================
public class AdventureSetSelectCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//コマンド開始の処理
		in_adventure_ctrl.adventure_command.is_end = false;
		//==============================================================

		//==============================================================
		int in_message_id	= in_command.param_int_[ 0 ];
		// The command lists message id first, while coroutine and set_select take select id first;
		// the call below reorders them, so params [5, 2] become select 2 and message 5.
		int in_select_id	= in_command.param_int_[ 1 ];
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, in_select_id, in_message_id ) );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		in_adventure_ctrl.adventure_command.is_end = true;
		//==============================================================
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_select_id, int in_message_id )
	{
		//==============================================================
		//セレクトしたものを登録する
		in_adventure_ctrl.message_ctrl.set_select( in_scene_no, in_select_id, in_message_id );
		//==============================================================

		yield break;
	}
}
