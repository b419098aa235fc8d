/*
 * Animator state behaviour that, on entering its state, starts a coroutine on GameSystem.instance.
 * The coroutine polls trigger_update_ each frame until it returns true, or stops at once when no
 * delegate is set, then calls trigger_end_ and sets the animator trigger named trigger_name_.
 * Leaving the state resets that trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateMachineBase : StateMachineBehaviour {

    [SerializeField]
    string trigger_name_ = "";

    System.Func<bool> trigger_update_;
    public System.Func<bool> trigger_update
    {
        get{ return trigger_update_; }
        set{ trigger_update_ = value; }
    }

    System.Action trigger_end_;
    public System.Action trigger_end
    {
        get{ return trigger_end_; }
        set{ trigger_end_ = value; }
    }

    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       // The coroutine belongs to GameSystem.instance rather than to this state, so it keeps
       // running after the state exits.
       GameSystem.instance.StartCoroutine(triggerCoroutine(animator));
    }

    public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger(trigger_name_);
    }

    public override void OnStateMove( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateIK( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public IEnumerator triggerCoroutine(Animator animator)
    {
        while (true)
        {
            // The delegate is read again each frame, so assigning it while polling takes effect
            // immediately, and setting it to null ends the wait.
            if (trigger_update_ != null)
            {
                var is_success = trigger_update_();
                if (is_success)
                {
                    break;
                }
            }
            else
            {
                break;
            }
            yield return null;
        }
        if (trigger_end_ != null)
        {
            trigger_end_();
        }
        animator.SetTrigger(trigger_name_);
    }
}
