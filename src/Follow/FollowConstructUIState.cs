/*
 * Builds the follow screen through FollowMain, stops the loading tips, then hands control to the
 * waiting state.
 */
using UnityEngine;

namespace Follow
{
  public class FollowConstructUIState : FollowStateBase
  {
    public override void OnEnter(FollowStateCtrl context)
    {
      base.OnEnter(context);

      context.follow_main.ConstructUI();
      GameSystem.instance.loading_tips_ctrl.stop();
      SetState(new FollowWaitingState()); 
      return;
    }
  }
}
