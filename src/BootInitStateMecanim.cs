/*
 * Animator state behaviour that sets the isStart trigger one frame after its state is entered,
 * moving the boot animator on. It clears that trigger again when the state exits.
 */
using UnityEngine;
using System.Collections;

public class BootInitStateMecanim : StateMachineBehaviour
{
	private string trigger_name_ = "isStart";

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log(GetType().ToString() + ".OnStateEnter");

		// GameSystem hosts the coroutine since a StateMachineBehaviour has no StartCoroutine.
		GameSystem.instance.StartCoroutine(nextState(animator));
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log(GetType().ToString() + ".OnStateExit");

		animator.ResetTrigger(trigger_name_);
	}

	private IEnumerator nextState(Animator animator)
	{
		yield return null;
		animator.SetTrigger(trigger_name_);
	}
}
