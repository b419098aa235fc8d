/*
 * Popup that shows one found user on a follow plate, with a follow or unfollow button and a detail
 * tap. Initialize stores the user and callbacks, labels the button by whether the user is already
 * followed, and disables the button and its collider when the user is the player. Each tap closes
 * the popup and hands the stored user to its callback through Close; the back key plays a sound
 * and closes with the close callback.
 */
using System;
using UnityEngine;

public class FoundWindow : PopupBase
{
	[SerializeField] private FollowPlate plate_ = null;
	[SerializeField] private string plate_button1_text_key_ = null;

	[SpaceAttribute(10)]
	[SerializeField] private Common.UI.ButtonObj button_follow_ = null;
	[SerializeField] private BoxCollider button_follow_collider_ = null;
	[SerializeField] private LocalizeUILabel unfollow_text_ = null;
	[SerializeField] private string unfollow_text_key_ = null;
	[SerializeField] private string do_follow_text_key_ = null;
	
	private FollowAPI.FollowCommonData in_data_;
	private Action<FollowAPI.FollowCommonData> tap_follow_callback_;
	private Action<FollowAPI.FollowCommonData> tap_detail_callback_;
	private WindowCallBack on_closed_callback_;

	public void Initialize(
		FollowAPI.FollowCommonData data,
		bool is_already_followed,
		Action<FollowAPI.FollowCommonData> on_tap_yes,
		Action<FollowAPI.FollowCommonData> on_tap_detail,
		WindowCallBack on_close_callback)
	{
		in_data_ = data;
		tap_follow_callback_ = on_tap_yes;
		tap_detail_callback_ = on_tap_detail;
		on_closed_callback_ = on_close_callback;
		// Only the detail handler is passed to the plate, and TapDetal ignores the index argument
		// it receives.
		plate_.InitializeInstance(null, TapDetal, null, null, plate_button1_text_key_, "", "");
		plate_.UpdateInformation(in_data_, 0);

		if (is_already_followed)
		{
			unfollow_text_.Key = unfollow_text_key_;
		}
		else
		{
			unfollow_text_.Key = do_follow_text_key_;
			
		}

        var is_self = data.friend_code == game_system.data_system.user_param.friend_id;
        button_follow_.function_state = !is_self;
        button_follow_collider_.enabled = !is_self;

    }

	private void TapCancel()
	{
		Close(on_closed_callback_);
	}

	private void TapNext()
	{
		Close(() =>
		{
			tap_follow_callback_(in_data_);
		});
	}

	private void TapDetal(int idx_no_mean)
	{
		Close(() =>
		{
			tap_detail_callback_(in_data_);
		});
	}

	protected override void OnBackKey()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
		TapCancel();
	}
}
