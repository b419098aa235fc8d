/*
 * Shows the player's own friend code and main character icon, and collects a friend code to search
 * for. OnSpawned takes a character icon from the pool and raises its texture depth; OnDespawned
 * lowers the depth by the same amount and returns the icon. Initialize reads that spawned icon, so
 * it has to run after spawning.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class FindFriendWindow : MonoBehaviour
{
	[Header("プレハブの参照")]
	[SerializeField]
	private MenuCommonIcon chara_icon_prefab_;

	private Transform chara_icon_instance_;
	[SerializeField]
	[Header("以下、内部設定")]
	private Transform chara_icon_parent_;
	[SerializeField]
	private UILabel my_code_label_;
	[SerializeField]
	private UILabel input_friend_code_;
	[SerializeField]
	private InputReflector input_reflector_;

	[SerializeField]
	private int fix_icon_depth_ = 10;	// Depthだけ直接指定して、過剰なDrawCallを防止する
	[SerializeField]
	private int code_sprit_length_ = 4;

	private string formatted_my_code = string.Empty;

	Action<string> on_tap_find_;

	private void OnSpawned()
	{
		// アイコンのスポーン
		chara_icon_instance_ = pool_system.Spawn(
			"Menu", chara_icon_prefab_.transform,
			Vector3.zero, Quaternion.identity, chara_icon_parent_
		);
		// The icon is reset to sit centred and unscaled under its parent, whatever transform the
		// pooled instance had before.
		chara_icon_instance_.localPosition = Vector3.zero;
		chara_icon_instance_.localScale = Vector3.one;

		chara_icon_instance_.GetComponentInChildren<UITexture>().depth += fix_icon_depth_;
	}

	private void OnDespawned()
	{
		// Undoes the depth raise from OnSpawned, so the pooled icon goes back at its original
		// depth.
		chara_icon_instance_.GetComponentInChildren<UITexture>().depth -= fix_icon_depth_;

		pool_system.Despawn("Menu", chara_icon_instance_, 0f);
	}


	public void Initialize(Action<string> on_tap_find)
	{
		on_tap_find_ = on_tap_find;

		// 連結された固有IDの生成
		if (formatted_my_code == string.Empty) {
			// The friend id is split into blocks of code_sprit_length_ characters joined by two
			// spaces; for example, "12345678" with length 4 becomes "1234  5678". The result is
			// cached for later calls.
			List<string> ls = Utility.SplitByLength (user_param.friend_id, code_sprit_length_);
			formatted_my_code = ls.Aggregate ((block1, block2) => block1 + "  " + block2);
		}
		my_code_label_.text = formatted_my_code;	

		// The icon shows the character of the costume marked as main.
		var costume = user_param.costume_list.Find(equip => equip.is_main);
		var chara_id = dict_system.GetCostumeDictionary(costume.id).character_id_;

		var chara_icon = chara_icon_instance_.GetComponent<MenuCommonIcon> ();
		chara_icon.SetIcon (chara_id, false);
	}

	private void ExecuteFinding()
	{
		// Passes the label text to the callback unchanged.
		on_tap_find_ (input_friend_code_.text);
	}

	/// <summary>
	/// Removes every non-digit from the input before the keyboard opens; for example, "12a3"
	/// becomes "123".
	/// </summary>
	private void BeginInput()
	{
		// 取得した文字列から数字以外を全て除外する
		input_friend_code_.text = Regex.Replace (input_friend_code_.text, @"[^0-9]*", string.Empty);

		// キーボードの表示
		input_reflector_.CallKeyboard ();
	}

	private void CopyToBuffer()
	{
		// Copies the raw friend id, without the spacing used for display, then shows a popup that
		// closes when OK is pressed.
		Utility.SetNativeCopyBuffer (user_param.friend_id);

		var popup = GameSystem.instance.popup_system;
		popup.param_ = new PopupParam {
			popup_mode_ = PopupMode.Normal,
			header_text_key_ = "copy_id_popup_title",
			popup_text_key_ = "copy_id_popup_message",
			ok_call_back_ = () => {
				popup.Close();
			}
		};
		popup.OpenWindow ();
	}

	private UserParam user_param {
		get { return GameSystem.instance.data_system.user_param; }
	}
	private PoolSystem pool_system {
		get { return GameSystem.instance.pool_system; }
	}
	private DictionaryDataSystem dict_system {
		get { return GameSystem.instance.data_system.dictionary_data_system; }
	}
}
