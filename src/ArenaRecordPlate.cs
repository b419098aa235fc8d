/*
 * Displays one defence-record row, sets it up from an ArenaRecordData and reports taps back with
 * its list index. SetPlate derives three flags from the record (revenge taken, revenge won,
 * defence held), reuses or spawns costume and weapon icons, fills the labels and then switches the
 * action button between its normal and revenge-done looks. PushEnemy and PushDetail call the
 * callbacks given to SetPlate.
 */
using UnityEngine;

public class ArenaRecordPlate : MenuPrefabBase {
	private ArenaRecordPlateCallBack call_back_;
	private ArenaRecordPlateCallBack detail_call_back_;
	private int list_id_;
	private ArenaRecordData data_;
	private PoolSystem pool_;
	private Transform costume_icon_tr_;
	private Transform weapon_icon_tr_;
	
	[SerializeField] private Transform costume_parent_;
	[SerializeField] private Transform weapon_parent_;
	[SerializeField] private Transform common_icon_prefab_;
	[SerializeField] private UILabel name_text_;
	[SerializeField] private UILabel rank_text_;
	[SerializeField] private UILabel score_text_;
	[SerializeField] private UILabel result_text_;
	[SerializeField] private UILabel result_win_text_;
	[SerializeField] private UILabel result_lose_text_;
	[SerializeField] private UILabel reward_text_;
	
	[SerializeField] private GameObject button_obj_;
	[SerializeField] private BoxCollider button_col_;
	[SerializeField] private GameObject button_clear_obj_;
	[SerializeField] private UILabel button_clear_text_;
	[SerializeField] private GameObject button_normal_obj_;
	[SerializeField] private UILabel cost_text_;
	
	public ArenaRecordData gacha_data_ {
		get {
			return data_;
		}
	}
	
	//{これ以下1つのPlate毎の処理}----------------------------------------------------------------
	public void SetPlate(int list_id, ArenaRecordData data, ArenaRecordPlateCallBack call_back, ArenaRecordPlateCallBack detail_call_back) {
		pool_ = GameSystem.instance.pool_system;
		call_back_ = call_back;
		detail_call_back_ = detail_call_back;
		data_ = data;
		list_id_ = list_id;
		bool revenge = false;
		bool revenge_win = false;
		bool defense = false;
		// revenge_ 1 means a revenge that was won, any value of 2 or more means a revenge that was
		// not won, and 0 or below means no revenge.
		if (data_.revenge_ >= 1) {
			revenge = true;
			if (data_.revenge_ == 1) {
				revenge_win = true;
			}
			else {
				revenge_win = false;
			}
		}
		// defense_result_ 0 counts as a held defence and any other value as a loss; SetResult only
		// looks at this when there was no revenge.
		if (data_.defense_result_ == 0) {
			defense = true;
		}
		Transform costume_tr = costume_icon_tr_;
		// The cached icon is reused only if it is still under the same parent and active;
		// otherwise, for example after the pool reclaimed it, a new one is spawned.
		if (costume_tr == null || costume_tr.parent != costume_parent_ || !costume_tr.gameObject.activeSelf) {
			costume_tr = pool_.Spawn("Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, costume_parent_);
			costume_icon_tr_ = costume_tr;
		}
		costume_tr.localScale = Vector3.one;
		costume_tr.localPosition = Vector3.zero;
		MenuCommonIcon costume_icon = costume_tr.GetComponent<MenuCommonIcon>();
		costume_icon.SetIcon(data_.armor_id_, false);
		// The check keeps a reused icon from getting a second MenuDragScrollView each time the
		// plate is filled.
		if (costume_icon.gameObject.GetComponent<MenuDragScrollView>() == null) {
			costume_icon.gameObject.AddComponent<MenuDragScrollView>();
		}
		Transform weapon_tr = weapon_icon_tr_;
		if (weapon_tr == null || weapon_tr.parent != weapon_parent_ || !weapon_tr.gameObject.activeSelf) {
			weapon_tr = pool_.Spawn("Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, weapon_parent_);
			weapon_icon_tr_ = weapon_tr;
		}
		weapon_tr.localScale = Vector3.one;
		weapon_tr.localPosition = Vector3.zero;
		MenuCommonIcon weapon_icon = weapon_tr.GetComponent<MenuCommonIcon>();
		weapon_icon.SetIcon(data_.weapon_id_, false);
		if (weapon_icon.gameObject.GetComponent<MenuDragScrollView>() == null) {
			weapon_icon.gameObject.AddComponent<MenuDragScrollView>();
		}
		SetName(data_.name_);
		SetRank(data_.lv_);
		SetScore(data_.score_);
		SetResult(revenge, revenge_win, defense, 0);
		SetReward(data_.medal_);
		SetRevenge(revenge, revenge_win);
		// The cost shown is fixed, so it always displays "-1".
		SetCost(1);

		// Hides button_obj_ each time the plate is filled.
		button_obj_.SetActive(false);
	}
	
	/// <summary>
	/// Does nothing if no callback was given.
	/// </summary>
	public void PushEnemy() {
		if (call_back_ != null) {
			call_back_(this, list_id_);
		}
	}
	
	public void PushDetail() {
		if (detail_call_back_ != null) {
			detail_call_back_(this, list_id_);
		}
	}
	
	//----------------------------------------------------------------
	private void SetName(string in_name) {
		name_text_.text = in_name;
	}
	
	private void SetRank(int in_rank) {
		rank_text_.text = in_rank.ToString();
	}
	
	private void SetScore(int in_score) {
		score_text_.text = in_score.ToString();
	}
	
	/// <summary>
	/// Revenge takes precedence over defence, and the remaining case is a lost defence. Exactly one
	/// of the three result labels is active afterwards, and revenge results use the neutral label
	/// in black.
	/// </summary>
	private void SetResult(bool in_revenge, bool in_revenge_win, bool in_defense, int in_time) {
		TextManager text_m = GameSystem.instance.text_manager;
		string text = string.Empty;
		if (in_revenge == true) {
			result_text_.gameObject.SetActive(true);
			result_win_text_.gameObject.SetActive(false);
			result_lose_text_.gameObject.SetActive(false);
			if (in_revenge_win == true) {
				result_text_.color = new Color(0.0f, 0.0f, 0.0f);
				text = text_m.GetTextData("arena_record_revenge_ok").text;
			}
			else {
				result_text_.color = new Color(0.0f, 0.0f, 0.0f);
				text = text_m.GetTextData("arena_record_revenge_ng").text;
			}
			result_text_.text = text;
		}
		else if (in_defense == true) {
			result_text_.gameObject.SetActive(false);
			result_win_text_.gameObject.SetActive(true);
			result_lose_text_.gameObject.SetActive(false);
			text = text_m.GetTextData("arena_record_def_ok").text;
			result_win_text_.text = text;
		}
		else {
			result_text_.gameObject.SetActive(false);
			result_win_text_.gameObject.SetActive(false);
			result_lose_text_.gameObject.SetActive(true);
			text = text_m.GetTextData("arena_record_def_ng").text;
			result_lose_text_.text = text;
		}
	}
	
	private void SetReward(int in_reward) {
		reward_text_.text = string.Empty + in_reward.ToString();
	}
	
	/// <summary>
	/// After a revenge the normal button is swapped for the result text and its collider is
	/// disabled, so the row can no longer start a battle.
	/// </summary>
	private void SetRevenge(bool in_revenge, bool in_win) {
		TextManager text_m = GameSystem.instance.text_manager;
		if (in_revenge == true) {
			button_clear_obj_.SetActive(true);
			if (in_win == true) {
				button_clear_text_.text = text_m.GetTextData("arena_record_revenge_ok").text;
			}
			else {
				button_clear_text_.text = text_m.GetTextData("arena_record_revenge_ng").text;
			}
			button_normal_obj_.SetActive(false);
			button_col_.enabled = false;
		}
		else {
			button_clear_obj_.SetActive(false);
			button_normal_obj_.SetActive(true);
			button_col_.enabled = true;
		}
	}
	
	private void SetCost(int in_cost) {
		cost_text_.text = "-" + in_cost.ToString();
	}
}
