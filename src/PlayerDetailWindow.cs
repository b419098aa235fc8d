using UnityEngine;
using WebClient.API.user;

/// <summary>
/// A player's profile window: the user's own (from the home status bar and the home menu) or another player's
/// (from the follow list). Open asks the server for the profile of friend_id, shows it and opens; the user may rename
/// themself from their own. Closing calls back the opener.
/// </summary>
public class PlayerDetailWindow : PopupBase
{
	[SerializeField]
	private UILabel name_label_ = null;				//!< 名前
	[SerializeField]
	private UILabel level_label_ = null;			//!< レベル
	[SerializeField]
	private UILabel intro_label_ = null;			//!< 自己紹介
	[SerializeField]
	private UILabel id_label_ = null;				//!< ID
	[SerializeField]
	private GameObject rename_button_ = null;		//!< 名前変更ボタン (自分のみ)
	[SerializeField]
	private Transform enter_name_popup_prefab_ = null;	//!< 名前変更ポップアップ

	public System.Action end_call_back_;				//!< 閉じた時
	public System.Action<string> new_name_call_back_;	//!< 名前を変更した時

	private System.Action on_closed_;

	public void Open(System.Action on_closed, string friend_id)
	{
		on_closed_ = on_closed;
		rename_button_.SetActive(friend_id == game_system.data_system.user_param.friend_id);
		id_label_.text = "ID " + friend_id;

		getUserInfoAPI api = new getUserInfoAPI();
		api.call_back_ = SetProfile;
		api.Request(friend_id);
	}

	private void SetProfile(getUserInfoResponse res)
	{
		name_label_.text = res.name;
		level_label_.text = res.level.ToString();
		intro_label_.text = res.intro;
		Open();
	}

	private void PushRename()
	{
		// The rename popup opens itself when it is spawned.
		Transform popup = game_system.pool_system.Spawn("Menu", enter_name_popup_prefab_, Vector3.zero, Quaternion.identity, transform);
		popup.GetComponent<EnterNamePopup>().new_name_call_back_ = SetName;
	}

	private void SetName(string new_name)
	{
		name_label_.text = new_name;
		if (new_name_call_back_ != null)
		{
			new_name_call_back_(new_name);
		}
	}

	private void PushClose()
	{
		game_system.sound_ctrl.PlaySE("se_co_0003");
		Close(Closed);
	}

	protected override void OnBackKey()
	{
		PushClose();
	}

	private void Closed()
	{
		if (on_closed_ != null)
		{
			on_closed_();
		}
		if (end_call_back_ != null)
		{
			end_call_back_();
		}
	}
}
