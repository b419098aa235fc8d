/*
 * Holds the adventure command for param_float_[0] seconds using WaitForSeconds and then sets
 * is_end true.
 */
using UnityEngine;
using System.Collections;

public class AdventureWaitCommand
{
	/**
	* コマンドコルーチン処理
	*/
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		float time = in_command.param_float_[0];

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl, time));

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	/**
	* コルーチン-待機コマンド
	*/
  	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl, float time)
	{
		// WaitForSeconds counts scaled time, so this wait stretches or stalls along with
		// Time.timeScale.
		yield return new WaitForSeconds(time);
	}
}
