/*
 * Loads background music through the global GameSystem.instance.sound_ctrl, passing "adv_bgm" with
 * a path and name from the first two string parameters, and keeps adventure_command.is_end false
 * until the load is reported done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureBGMDownloadCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, in_command.param_str_[ 0 ], in_command.param_str_[ 1 ] ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, string in_path, string in_name )
	{
		SoundCtrl sound_ctrl	= GameSystem.instance.sound_ctrl;

		sound_ctrl.LoadBGM( "adv_bgm", in_path, in_name );

		// Checked once per frame; if is_load_BGM never becomes true, the command never ends.
		while( true )
		{
			if( sound_ctrl.is_load_BGM == true )
			{
				break;
			}

			yield return null;
		}

		yield return null;
	}
}
