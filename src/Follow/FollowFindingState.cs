/*
 * Looks a user up by friend code: it blocks input and shows loading, sends the request, then moves
 * to the result state on success or back to waiting on failure.
 */
using UnityEngine;

namespace Follow
{
  public class FollowFindingState : FollowStateBase
  {
    string target_code_;
    public FollowFindingState(string target_firend_code)
    {
      target_code_ = target_firend_code;
    }

    public override void OnEnter(FollowStateCtrl context)
    {
      base.OnEnter(context);

      SendFindRequest();
    }

    void SendFindRequest()
    {
      loading.play();
      button_system.state = ButtonState.Off;

      var api = new FollowAPI.FindUserByCodeAPI();
      api.on_succeeded += OnSuceeded;
      api.on_failed    += OnFailed;
      api.Request(target_code_);
    }

    /// <summary>
    /// Shared cleanup for both outcomes, run before any state change so loading and buttons are
    /// restored.
    /// </summary>
    void OnCommunicationEnded()
    {
      loading.end();
      button_system.state = ButtonState.Normal;
    }

    void OnSuceeded(WebClient.API.follow.findUserResponse response)
    {
      OnCommunicationEnded();

      // Only the first entry of the response list is used as the found user.
      var found_data = response.ToCastedList()[0];
      SetState(new FollowFindingResultState(found_data));
    }

    void OnFailed(WebClient.API.ErrorClass error)
    {
      OnCommunicationEnded();
      SetState(new FollowWaitingState());
    }
  }
}
