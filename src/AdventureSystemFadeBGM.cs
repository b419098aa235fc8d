/*
 * Two adventure commands that fade background music through the global
 * GameSystem.instance.sound_ctrl and hold adventure_command.is_end false until is_fade_BGM reads
 * true. The fade-in passes "adv_bgm", a name from the first string parameter, true and the time in
 * the first float parameter; the fade-out passes only the time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFadeBGMInCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, in_command.param_str_[ 0 ], in_command.param_float_[ 0 ] ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, string in_name, float in_time )
	{
		SoundCtrl sound_ctrl	= GameSystem.instance.sound_ctrl;

		sound_ctrl.FadeBGMIn( "adv_bgm", in_name, true, in_time );

		// Polled once per frame; if is_fade_BGM is already true when polling starts, the wait ends
		// at once, and if it never becomes true the command never ends.
		while( true )
		{
			if( sound_ctrl.is_fade_BGM == true )
			{
				break;
			}

			yield return null;
		}

		yield return null;
	}
}

public class AdventureFadeBGMOutCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, in_command.param_float_[ 0 ] ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, float in_time )
	{
		SoundCtrl sound_ctrl	= GameSystem.instance.sound_ctrl;

		sound_ctrl.FadeBGMOut( in_time );

		while( true )
		{
			if( sound_ctrl.is_fade_BGM == true )
			{
				break;
			}

			yield return null;
		}

		yield return null;
	}
}
