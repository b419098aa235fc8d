/*
 * Starts a fade-in of the BGM track named by param_str_[0] and [1] through the sound controller.
 * The command is released after one frame and does not wait for the fade-in to finish.
 */
using UnityEngine;
using System.Collections;

/**
* 再生コマンド
*/
public class AdventurePlayBGMCommand
{
	/**
	* コマンドコルーチン処理
	*/
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, in_command.param_str_[0], in_command.param_str_[1]));
	
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}

	/**
	* 再生コルーチン処理
	*/
	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, string in_path, string in_name)
	{
		// The step ends after this single call and one yield, whatever state the fade is in.
		GameSystem.instance.sound_ctrl.FadeBGMIn("adv_bgm", in_path, in_name, true, 15.0f);
		
		yield return null;
	}
}
