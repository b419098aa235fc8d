/*
 * Initialises selection state for scene 0 on message_ctrl with a count taken from the first int
 * parameter. The call completes without waiting, and adventure_command.is_end is set true with no
 * frame yielded afterward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///セレクトを初期化する
///</summary>
//==============================================================
public class AdventureInitSelectCommand
{
	/// <summary>
	/// Only param_int_[0] is read from the command.
	/// </summary>
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//コマンド開始の処理
		in_adventure_ctrl.adventure_command.is_end = false;
		//==============================================================

		//==============================================================
		int in_select_num	= in_command.param_int_[ 0 ];
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0, in_select_num ) );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		in_adventure_ctrl.adventure_command.is_end = true;
		//==============================================================
	}

	/// <summary>
	/// Passes scene and count straight to select_init; the set, show, wait and get select commands
	/// all use the same message_ctrl with scene 0.
	/// </summary>
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no, int in_select_num )
	{
		//==============================================================
		//セレクトを初期化する
		in_adventure_ctrl.message_ctrl.select_init( in_scene_no, in_select_num );
		//==============================================================

		yield break;
	}
}
