/*
 * Runs the unfollow flow of the follow state machine: entering shows a select popup asking to
 * confirm, agreeing sends an unfollow request for the target's friend code, and declining returns
 * to the waiting state. While the request is pending, loading plays and buttons are off; the
 * success and failure handlers both undo this before showing a result popup. Closing the success
 * popup moves to the list-reload state, and closing the failure popup returns to waiting.
 */
namespace Follow
{
	public class FollowUnfollowState : FollowStateBase
	{
		private FollowAPI.FollowCommonData unfollow_target_;

		public FollowUnfollowState(FollowAPI.FollowCommonData unfollow_target)
		{
			unfollow_target_ = unfollow_target;
		}

		public override void OnEnter(FollowStateCtrl context)
		{
			base.OnEnter(context);

			ShowAgreement();
		}

		private void ShowAgreement()
		{
			var txt = follow_settings.text_keys.unfollow;
			var p = new PopupParam();
			p.popup_mode_ = PopupMode.Select;
			p.header_text_key_ = txt.agreement_title_;
			p.popup_text_key_ = txt.agreement_body_;
			p.ok_call_back_ = () =>
			{
				// The request is handed to Close as its callback instead of being sent here, so it
				// follows the popup's close.
				popup_system.Close(SendUnfollowRequest);
			};
			p.no_call_back_ = () =>
			{
				popup_system.Close(OnDisagreed);
			};
			popup_system.param_ = p;
			popup_system.OpenWindow();
		}

		private void OnDisagreed()
		{
			SetState(new FollowWaitingState());
		}

		private void SendUnfollowRequest()
		{
			loading.play();
			button_system.state = Common.UI.ButtonState.Off;
			var api = new FollowAPI.UnfollowUserAPI();
			api.on_succeeded += OnSucceeded;
			api.on_failed += OnFailed;
			// Only the friend code of the stored target is sent.
			api.Request(unfollow_target_.friend_code);
		}

		private void OnSucceeded(WebClient.API.follow.releaseUserResponse response)
		{
			loading.end();
			button_system.state = Common.UI.ButtonState.Normal;
			var txt = follow_settings.text_keys.unfollow;
			var p = new PopupParam();
			p.popup_mode_ = PopupMode.Normal;
			p.header_text_key_ = txt.result_title_;
			p.popup_text_key_ = txt.succeeded_;
			p.ok_call_back_ = () =>
			{
				popup_system.Close(() =>
				{
					SetState(new FollowUpdateListState());
				});
			};
			popup_system.param_ = p;
			popup_system.OpenWindow();
		}

		private void OnFailed(WebClient.API.ErrorClass error)
		{
			loading.end();
			button_system.state = Common.UI.ButtonState.Normal;
			var txt = follow_settings.text_keys.unfollow;
			var p = new PopupParam();
			p.popup_mode_ = PopupMode.Normal;
			p.header_text_key_ = txt.result_title_;
			p.popup_text_key_ = txt.failed_;
			p.ok_call_back_ = () =>
			{
				popup_system.Close(() =>
				{
					SetState(new FollowWaitingState());
				});
			};
			popup_system.param_ = p;
			popup_system.OpenWindow();
		}
	}
}
