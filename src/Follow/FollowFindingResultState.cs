/*
 * Shows the search-result window for one found user and turns the window's buttons into state
 * changes: follow or unfollow, detail, or close back to waiting.
 */
using UnityEngine;

namespace Follow
{
  public class FollowFindingResultState : FollowStateBase
  {
    FollowAPI.FollowCommonData found_data_;
    public FollowFindingResultState(FollowAPI.FollowCommonData found_data)
    {
      found_data_ = found_data;
    }

    public override void OnEnter(FollowStateCtrl context)
    {
      ShowWindow();
    }

    void ShowWindow()
    {
      var found_window_instance = owner.follow_main.found_window_instance;

      // Membership test by friend code against the copy returned by following_users; a match means
      // the user is already followed.
      System.Predicate<FollowAPI.FollowCommonData> already_followed =
        (FollowAPI.FollowCommonData data)=>{
          return data.friend_code == found_data_.friend_code;
        };
      var is_already_followed = 
        owner.follow_main.following_users.Find(already_followed) != null;

      // Chooses the action given to the window's main selector: UnFollow for a user already
      // followed, Follow for anyone else.
      var selecter =
        is_already_followed ?
        (System.Action<FollowAPI.FollowCommonData>) UnFollow :
        (System.Action<FollowAPI.FollowCommonData>) Follow
        ;

      found_window_instance.Initialize(
        found_data_,
        is_already_followed,
        selecter,
        Detail,
        OnClosed);

      // Open runs after Initialize, so the window already holds its data and callbacks when it
      // appears.
      found_window_instance.Open();
    }

    void OnClosed()
    {
      SetState(new FollowWaitingState());
    }

    void Follow(FollowAPI.FollowCommonData showing_data)
    {
      SetState(new FollowFollowState(showing_data));
    }

    void UnFollow(FollowAPI.FollowCommonData showing_data)
    {
      SetState(new FollowUnfollowState(showing_data));
    }

    void Detail(FollowAPI.FollowCommonData showing_data)
    {
      SetState(new FollowDetailState(showing_data));
    }
  }
}
