/*
 * Holds adventure_command.is_end false until message_ctrl.is_end reads true, checking once per
 * frame; the two is_end flags are separate, one on the message controller and one on
 * adventure_command.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

//==============================================================
///<summary>
///メッセージを待つ
///</summary>
//==============================================================
public class AdventureWaitMessageCommand
{
	/// <summary>
	/// No parameters are read and no message_ctrl method is called; the command only waits.
	/// </summary>
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//コマンド開始の処理
		in_adventure_ctrl.adventure_command.is_end = false;
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl ) );
		//==============================================================

		//==============================================================
		//コマンド終了の処理
		in_adventure_ctrl.adventure_command.is_end = true;
		//==============================================================

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl )
	{
		//==============================================================
		//メッセージを待つ
		{
			// If message_ctrl.is_end is already true on entry, the loop exits without yielding; if
			// it never becomes true, the command never finishes.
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
