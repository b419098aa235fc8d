/*
 * Runs a script command that holds the script until message_ctrl.is_end becomes true, checking it
 * once per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureWaitBalloonCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureWaitBalloonCommand(){
	}

	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl ));
		
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}


	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl )
	{
		while( true )
		{
			// The flag is checked before yielding, so an already finished message costs no frame
			// here; if it never turns true, the command never ends.
			if( in_adventure_ctrl.message_ctrl.is_end == true )
			{
				break;
			}
			
			yield return null;		
		}
	}
}
