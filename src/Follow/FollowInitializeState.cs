/*
 * First state of the follow screen: with input blocked, it spawns the settings, waits for them,
 * loads the followed and recommended user lists in turn, and then moves to UI construction.
 */
using UnityEngine;
using System.Collections;

namespace Follow
{
  public class FollowInitializeState : FollowStateBase
  {
    public override void OnEnter(FollowStateCtrl context)
    {
      loading.play();
      button_system.state = ButtonState.Off;

      StartCoroutine(StateCoroutine(context));
    }

    /// <summary>
    /// Leaving the state, including the switch made at the end of the coroutine, restores loading
    /// and buttons.
    /// </summary>
    public override void OnExit(FollowStateCtrl context)
    {
      loading.end();
      button_system.state = ButtonState.Normal;
    }

    protected IEnumerator StateCoroutine(FollowStateCtrl context)
    {
      context.follow_main.SpawnSetting();
      // Both requests read follow_settings, so the coroutine polls once per frame until FollowMain
      // reports the spawned settings.
      while (context.follow_main.follow_settings == null)
      {
        yield return null;
      }

      yield return StartCoroutine(EnterCommunication(context));
      yield return StartCoroutine(RecommendedListCommunication(context));
      yield break;
    }

    protected IEnumerator EnterCommunication(FollowStateCtrl context)
    {
      var list_unit =  follow_settings.api_settings.following_list_unit_;
      var following_api = new FollowAPI.FollowingListAPI();
      // The first argument is 0 and the second is following_list_unit_, the same value the
      // recommended request uses; the follower total is read from this same response.
      following_api.Request(0, list_unit, false);
      yield return following_api.WaitForEnd();

      context.follow_main.following_users = following_api.response.ToCastedList();
      context.follow_main.follower_count = following_api.response.follower_count;
    }

    protected IEnumerator RecommendedListCommunication(FollowStateCtrl context)
    {
      var list_unit  = follow_settings.api_settings.following_list_unit_;
      var recommend_api = new FollowAPI.RecommendedListAPI();
      recommend_api.Request(0, list_unit);
      yield return recommend_api.WaitForEnd();

      context.follow_main.recommended_users  = recommend_api.response.ToCastedList();

      SetState(new FollowConstructUIState());
      yield break;
    }
  }
}
