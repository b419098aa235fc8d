/*
 * Animator state behaviour for the last boot state. On entry it starts a coroutine on GameSystem
 * that waits for the fade to finish and then loads the Title scene. On exit it clears the isExit
 * trigger.
 */
using UnityEngine;
using System.Collections;

public class BootEndStateMecanim : StateMachineBehaviour
{
	private string trigger_name_ = "isExit";

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log(GetType().ToString() + ".OnStateEnter");

		// Hosted on GameSystem because a StateMachineBehaviour cannot run coroutines itself.
		GameSystem.instance.StartCoroutine(nextScene());
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log(GetType().ToString() + ".OnStateExit");

		// Clearing the trigger stops a leftover isExit from firing the transition again on a later
		// entry.
		animator.ResetTrigger(trigger_name_);
	}

	private IEnumerator nextState(Animator animator)
	{
		yield return null;
		animator.SetTrigger(trigger_name_);
	}

	private IEnumerator nextScene()
	{
		while (false == GameSystem.instance.fade.is_end)
		{
			yield return null;
		}
		yield return null;

		GameSystem.instance.scene_ctrl.setScene("Title");
		yield return null;
	}
}
