/*
 * Closes the message window for scene 0 with message_ctrl.close and then waits, checking once per
 * frame, until message_ctrl.is_end is true; adventure_command.is_end stays false until then and
 * one more frame is yielded after it turns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///メッセージウィンドウを閉じる
///</summary>
//==============================================================
public class AdventureWindowCloseCommand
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

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no )
	{
		//==============================================================
		//メッセージウィンドウを閉じる
		{
			in_adventure_ctrl.message_ctrl.close( in_scene_no );

			// close runs first so the poll sees the state after it; if is_end is already true
			// then, the loop exits without yielding, and if it never becomes true the command
			// never ends.
			while( true )
			{
				if( in_adventure_ctrl.message_ctrl.is_end == true )
				{
					break;
				}

				yield return null;
			}
		}
		//==============================================================
	}
}
