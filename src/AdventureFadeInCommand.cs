/*
 * Starts a fade-in with Fade.instance.fade_in(0) and does not poll for its end:
 * adventure_command.is_end turns true after one frame in the nested coroutine and one more in
 * commandCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureFadeInCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl ) );

		yield return null;

		in_adventure_ctrl.adventure_command.is_end = true;
	}

	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl )
	{
		Fade.instance.fade_in( 0 );

		yield return null;
	}
}
