/*
 * Sends a follow request for one user with input blocked, then either shows a result popup or
 * returns to the state it came from.
 */
using UnityEngine;

namespace Follow
{
  public class FollowFollowState : FollowStateBase
  {
    /// <summary>
    /// Kept so a failed request can reopen the search result for the same user.
    /// </summary>
    public FollowAPI.FollowCommonData follow_target_;

    public FollowFollowState(FollowAPI.FollowCommonData follow_target)
    {
      follow_target_ = follow_target;
    }

    public override void OnEnter(FollowStateCtrl context)
    {
      base.OnEnter(context);
      SendFollowRequest();
    }

    void SendFollowRequest()
    {
      loading.play();
      button_system.state = ButtonState.Off;

      var api = new FollowAPI.FollowUserAPI();
      api.on_succeeded += OnFollowSucceeded;
      api.on_failed    += OnFollowFailed;
      api.Request(follow_target_.friend_code);
    }

    public void OnFollowSucceeded(WebClient.API.follow.addUserResponse response)
    {
      loading.end();
      button_system.state = ButtonState.Normal;

      var keys = follow_settings.text_keys.follow;
      var popup_param = new PopupParam();
      popup_param.popup_mode_   = PopupMode.Normal;
      popup_param.header_text_key_ = keys.follow_result_title_;
      popup_param.popup_text_key_  = keys.follow_succeeded_;
      // Pressing OK closes the popup first and only switches to the list-update state inside the
      // close callback.
      popup_param.ok_call_back_ = () =>
      {
        popup_system.Close(()=>{
          SetState(new FollowUpdateListState());
        });
      };

      popup_system.param_ = popup_param;
      popup_system.OpenWindow();
    }

    public void OnFollowFailed(WebClient.API.ErrorClass error)
    {
      loading.end();
      button_system.state = ButtonState.Normal;

      // The next state depends on the previous one: waiting returns to waiting, a search result is
      // reopened for the same user, and any other origin leaves the state unchanged.
      if (owner.PreviousStateIs<FollowWaitingState>())
      {
        SetState(new FollowWaitingState());
        return;
      }

      if (owner.PreviousStateIs<FollowFindingResultState>())
      {
        SetState(new FollowFindingResultState(follow_target_));
        return;
      }
    }
  }
}
