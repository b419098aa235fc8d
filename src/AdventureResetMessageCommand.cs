/*
 * Calls message_ctrl.resetMessage for scene 0 as an adventure command. commandCoroutine clears
 * adventure_command.is_end, runs the nested coroutine, which makes the single call and stops
 * without yielding a frame, then sets the flag true and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///メッセージの次ページに行く
///</summary>
//==============================================================
public class AdventureResetMessageCommand
{
	/// <summary>
	/// No parameters are read from in_command; the scene is always 0.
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

	/// <summary>
	/// Does not wait on message_ctrl.is_end; the wait message command polls that flag separately.
	/// </summary>
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no )
	{
		//==============================================================
		//メッセージの次ページに行く
		{
			in_adventure_ctrl.message_ctrl.resetMessage( in_scene_no );
		}
		//==============================================================

		yield break;		
	}
}
