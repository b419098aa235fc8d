/*
 * Reloads the follow lists in sequence: entering starts loading and turns buttons off, then the
 * following list is requested, and only on its success is the recommended list requested. Success
 * stores both lists and the follower count on the owner's follow main, then returns to waiting;
 * either failure logs a warning and returns to waiting, skipping anything after it. OnExit, not
 * the handlers, ends loading and restores buttons.
 */
using UnityEngine;

namespace Follow
{
	public class FollowUpdateListState : FollowStateBase
	{
		public FollowUpdateListState()
		{
		}

		public override void OnEnter(FollowStateCtrl context)
		{
			base.OnEnter(context);

			loading.play();
			button_system.state = Common.UI.ButtonState.Off;

			SendRequestFollowingList();
		}

		public override void OnExit(FollowStateCtrl context)
		{
			base.OnExit(context);
			loading.end();
			button_system.state = Common.UI.ButtonState.Normal;
		}

		private void SendRequestFollowingList()
		{
			var list_unit = follow_settings.api_settings.following_list_unit_;
			var api = new FollowAPI.FollowingListAPI();
			api.on_succeeded += OnFollowingListSucceeded;
			api.on_failed += OnFollowingListFailed;
			api.Request(0, list_unit);
		}

		private void OnFollowingListSucceeded(WebClient.API.follow.getUserListResponse response)
		{
			owner.follow_main.following_users = response.ToCastedList();
			// The follower count comes with the following-list response, not from a separate call.
			owner.follow_main.follower_count = response.follower_count;
			SendRequestRecommendedList();
		}

		private void OnFollowingListFailed(WebClient.API.ErrorClass error)
		{
			Debug.LogWarning("COMMUNICATION ERROR");
			SetState(new FollowWaitingState());
		}

		private void SendRequestRecommendedList()
		{
			// The recommended request reuses the following-list unit setting.
			var list_unit = follow_settings.api_settings.following_list_unit_;
			var api = new FollowAPI.RecommendedListAPI();
			api.on_succeeded += OnRecommendedListSucceeded;
			api.on_failed += OnRecommendedListFailed;
			api.Request(0, list_unit);
		}

		private void OnRecommendedListSucceeded(WebClient.API.follow.getRecommendUserListResponse response)
		{
			owner.follow_main.recommended_users = response.ToCastedList();
			SetState(new FollowWaitingState());
		}

		private void OnRecommendedListFailed(WebClient.API.ErrorClass error)
		{
			Debug.LogWarning("COMMUNICATION ERROR");
			SetState(new FollowWaitingState());
		}
	}
}
