/*
 * Runs a script command that closes scene 0's speech balloon through message_ctrl.endBalloon,
 * holding adventure_command.is_end false while it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureEndBalloonCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureEndBalloonCommand(){}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, 0 ));
		
		in_adventure_ctrl.adventure_command.is_end = true;
	}
	
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_scene_no )
	{
		in_adventure_ctrl.message_ctrl.endBalloon( in_scene_no );
		// Ends without yielding a frame, so the close call and the return of is_end to true happen
		// in the same frame.
		yield break;
	}
}
