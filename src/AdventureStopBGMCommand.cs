/*
 * Calls the sound controller's StopBGM and sets is_end true after the inner coroutine's single
 * yield. One final frame follows the flag.
 */
using System.Collections;
using UnityEngine;

/**
* 停止コマンド
*/
public class AdventureStopBGMCommand
{
	/**
	* コマンドコルーチン処理
	*/
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl));

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}
	
	/**
	* 停止コルーチン処理
	*/
	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl)
	{
		SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
	
		// Nothing after this waits for the music to stop, so the command's length does not depend
		// on the stop.
		sound_ctrl.StopBGM();
						
		yield return null;
	}
}
