/*
 * Shows the selection for scene 0 through message_ctrl.show_select and ends without waiting for a
 * choice; the wait select command polls wait_select and the get select command reads the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///セレクトを表示する
///</summary>
//==============================================================
public class AdventureShowSelectCommand
{
	/// <summary>
	/// No parameters are read from in_command, and no frame is yielded after
	/// adventure_command.is_end becomes true.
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
	/// show_select is called once; the coroutine ends with yield break in the same step.
	/// </summary>
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no )
	{
		//==============================================================
		//セレクトを表示する
		in_adventure_ctrl.message_ctrl.show_select( in_scene_no );
		//==============================================================

		yield break;
	}
}
