/*
 * Opens the player detail window for one user's friend code and, when that window closes, returns
 * to whichever state fits where it came from.
 */
using UnityEngine;

namespace Follow
{
  public class FollowDetailState : FollowStateBase
  {
    FollowAPI.FollowCommonData show_target_;


    public FollowDetailState(FollowAPI.FollowCommonData show_target)
    {
      show_target_ = show_target;
    }

    public override void OnEnter(FollowStateCtrl context)
    {
      base.OnEnter(context);

      DetailCommunication();
      return;
    }

    void DetailCommunication()
    {
      var instance = owner.follow_main.detail_window_instance;
      instance.Open(OnClosed, show_target_.friend_code);
    }

    void OnSucceeded(WebClient.API.follow.getFriendMainResponse res)
    {
    }

    void OnClosed()
    {
      // Coming from a search result reopens that result for the same user; every other origin
      // falls back to the waiting state.
      if (owner.PreviousStateIs<FollowFindingResultState>())
      {
        SetState(new FollowFindingResultState(show_target_));
        return;
      } else
      {
        SetState(new FollowWaitingState());
        return;
      }
    }

    void OnFailed(WebClient.API.ErrorClass error)
    {
      loading.end();
      SetState(new FollowWaitingState());
    }
  }
}
