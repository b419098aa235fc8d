/*
 * Holds the adventure command, with adventure_command.is_end false, until Fade.instance.is_end
 * turns true, then waits one more frame before releasing it.
 */
using UnityEngine;
using System.Collections;

public class AdventureFadeWaitCommand
{
	public System.Collections.IEnumerator commandCoroutine (AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl)
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		yield return in_adventure_ctrl.StartCoroutine(coroutine (in_adventure_ctrl));

		yield return null;

		in_adventure_ctrl.adventure_command.is_end = true;
	}

	public System.Collections.IEnumerator coroutine (AdventureCtrl in_adventure_ctrl)
	{
		while (true)
		{
			// The check runs before the yield, so a fade that has already finished ends the loop
			// in the same frame.
			if (Fade.instance.is_end)
			{
				break;
			}
			
			yield return null;
		}
	}
}
