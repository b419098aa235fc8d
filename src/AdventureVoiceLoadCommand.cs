/*
 * Loads a voice sound set for an adventure command and holds the command open until the sound
 * controller finishes. commandCoroutine clears the controller's end flag, then runs coroutine,
 * which polls is_load_end_ (set by LoadEndCallBack), and then sets the end flag again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using static AdventureData;

public class AdventureVoiceLoadCommand
{
	public bool is_load_end_ = false;

	public AdventureVoiceLoadCommand()
	{
	}

	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		// The command's first string parameter is the path and the second is the name.
		yield return in_adventure_ctrl.StartCoroutine(coroutine( in_adventure_ctrl, in_command.param_str_[0], in_command.param_str_[1] ));

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, string in_path, string in_name )
	{
		var sound_ctrl = GameSystem.instance.sound_ctrl;
		is_load_end_ = false;
		sound_ctrl.SoundDataLoadTag( "adv_voice", in_path, in_name, ( LoadEndCallBack ));
		while( true )
		{
			if( is_load_end_ )
			{
				break;
			}
			yield return null;
		}
		yield return null;
	}

	public void LoadEndCallBack()
	{
		is_load_end_ = true;
	}
}
