/*
 * Reads the selection made for scene 0 from message_ctrl.get_select and stores it on this command
 * instance, where it is exposed through select_id; adventure_command.is_end goes false while it
 * runs and true right after, with no frame yielded afterward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///セレクトしたものを取得する
///</summary>
//==============================================================
public class AdventureGetSelectCommand
{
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
		//セレクトしたものを取得する
		{
			// Assigned before the yield break, so the value is ready when the command finishes.
			select_id_ = in_adventure_ctrl.message_ctrl.get_select( in_scene_no );
		}
		//==============================================================

		yield break;
	}

	/// <summary>
	/// Stays -1 until the coroutine has run once; later runs on the same instance overwrite it with
	/// whatever get_select returns.
	/// </summary>
	private int select_id_ = -1;
	public int select_id{ get{ return select_id_; } }
}
