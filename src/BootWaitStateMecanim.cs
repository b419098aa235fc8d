/*
 * Animator state behaviour that fires the isEnd trigger one frame after its state is entered and
 * clears that trigger again on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BootWaitStateMecanim : StateMachineBehaviour {
	string trigger_name_ = "isEnd";

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Debug.Log( GetType().ToString() + ".OnStateEnter" );
		// StateMachineBehaviour is not a MonoBehaviour, so the coroutine runs on GameSystem.
		GameSystem.instance.StartCoroutine( nextState( animator ) );
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Debug.Log( GetType().ToString() + ".OnStateExit" );
		// Clearing the trigger keeps a leftover isEnd from firing a later transition.
		animator.ResetTrigger( trigger_name_ );
	}

	IEnumerator nextState( Animator animator ) {
		yield return null;
		animator.SetTrigger( trigger_name_);
	}
}
