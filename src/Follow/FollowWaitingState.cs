/*
 * Idle state that turns a user action from the follow main view into the follow, unfollow, detail
 * or find state; the handler is attached on enter and removed on exit, so a state that has been
 * left stops reacting.
 */
namespace Follow
{
	public class FollowWaitingState : FollowStateBase
	{
		public FollowWaitingState()
		{
		}

		public override void OnEnter(FollowStateCtrl context)
		{
			context.follow_main.callback_for_wait_state += Reaction;
			GameSystem.instance.button_system.back_key.enabled = true;
		}

		public override void OnExit(FollowStateCtrl context)
		{
			context.follow_main.callback_for_wait_state -= Reaction;
		}

		private void Reaction(FollowMain.UserAction action, FollowAPI.FollowCommonData friend_data)
		{
			// Any other action value still disables the back key but changes no state.
			GameSystem.instance.button_system.back_key.enabled = false;
			switch(action)
			{
				case FollowMain.UserAction.Follow:
					SetState( new FollowFollowState(friend_data));
					break;

				case FollowMain.UserAction.UnFollow:
					SetState( new FollowUnfollowState(friend_data));
					break;

				case FollowMain.UserAction.Detail:
					SetState(new FollowDetailState(friend_data));
					break;

				case FollowMain.UserAction.Find:
					SetState(new FollowFindingState(friend_data.friend_code));
					break;
			}
		}
	}
}
