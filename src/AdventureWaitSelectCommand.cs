/*
 * Waits until message_ctrl.wait_select for scene 0 returns true, calling it once per frame, with
 * adventure_command.is_end false the whole time; the show select command displays the selection
 * and the get select command reads the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///セレクトを待つ
///</summary>
//==============================================================
public class AdventureWaitSelectCommand
{
	/// <summary>
	/// No frame is yielded after is_end turns true; the extra frame comes inside the nested
	/// coroutine.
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
		//セレクトを待つ
		{
			while( true )
			{
				// wait_select is called every frame, so any side effect it has repeats until it
				// returns true.
				if( in_adventure_ctrl.message_ctrl.wait_select( in_scene_no ) == true )
				{
					break;
				}

				yield return null;
			}
		}
		//==============================================================

		yield return null;
	}
}
