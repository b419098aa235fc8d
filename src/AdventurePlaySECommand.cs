/*
 * Plays the sound effect named by param_str_[0] through the sound controller. The command is
 * released one frame later and does not wait for the sound to end.
 */
using UnityEngine;
using System.Collections;

/**
* 再生コマンド
*/
public class AdventurePlaySECommand
{
	/**
	* コマンドコルーチン処理
	*/
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, in_command.param_str_[0], in_command.param_int_[0]));
		
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}
	
	/**
	* 再生コルーチン処理
	*/
	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, string in_se_name, int in_loop)
	{
		// The sound loops only when param_int_[0] is exactly 1; 0, 2 or any other value plays it
		// once.
		GameSystem.instance.sound_ctrl.PlaySE(in_se_name, in_loop == 1 ? true : false);
		
		yield return null;
	}
}
