/*
 * State controller for the follow screen: it holds the FollowMain reference that states reach
 * through owner, and starts in FollowInitializeState.
 */
using UnityEngine;

namespace Follow
{
  public class FollowStateCtrl : ArgumentalStateContextBase<FollowStateCtrl> 
  {
    [SerializeField]
    FollowMain follow_main_;

    public FollowMain follow_main
    {
      get { return follow_main_; }
    }

    protected override StateBase CreateFirstState()
    {
      return new FollowInitializeState();
    }
  }
}
