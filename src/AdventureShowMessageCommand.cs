/*
 * Starts playing message in_message_id for scene 0 through message_ctrl.play and returns without
 * waiting for it; the wait message command polls message_ctrl.is_end for that. The message id and
 * mouth flag come from the first two int parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///指定したIDのメッセージ文章を再生する
///</summary>
//==============================================================
public class AdventureShowMessageCommand
{
	/// <summary>
	/// adventure_command.is_end turns true as soon as play returns, with no frame yielded
	/// afterward.
	/// </summary>
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//コマンド開始の処理
		in_adventure_ctrl.adventure_command.is_end = false;
		//==============================================================

		//==============================================================
		int in_message_id	= in_command.param_int_[ 0 ];
		// Only the value 1 turns the mouth flag on; 0, 2 or any other value leaves it off.
		bool is_mouth		= ( in_command.param_int_[ 1 ] == 1 );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, in_message_id, is_mouth ) );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		in_adventure_ctrl.adventure_command.is_end = true;
		//==============================================================
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_message_id, bool is_mouth )
	{
		//==============================================================
		//コマンドの実処理
		in_adventure_ctrl.message_ctrl.play( in_scene_no, in_message_id, is_mouth );
		//==============================================================

		yield break;		
	}
}
