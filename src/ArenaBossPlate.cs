/*
 * Fills one boss entry in the arena boss list and forwards taps to callbacks held by the owning
 * list. SetPlate spawns the boss icon from the pool and fills the labels from the ArenaBossData.
 * It then sets the lock and defeat state, and SetButton turns those flags into which button shows
 * and whether the collider takes taps. PushButton reports the plate's list index and PushDetail
 * reports 0.
 */
using UnityEngine;

public delegate void ArenaBossPlateCallBack(ArenaBossPlate plate, int id);

public class ArenaBossPlate : MenuPrefabBase
{
	ArenaBossPlateCallBack call_back_;
	ArenaBossPlateCallBack detail_call_back_;
	int list_id_;
	bool lock_;
	bool win_;

	ArenaBossData  data_;

	PoolSystem pool_;

	[SerializeField]
	UISprite window_;			// ウィンドウ
	
	[SerializeField]
	Transform boss_parent_;		// ボスの親

	[SerializeField]
	UILabel  name_;				// ボス名

	[SerializeField]
	UILabel  time_;				// 残り時間

	[SerializeField]
	UILabel  gem_;				// ジェムの数

	[SerializeField]
	UILabel  medal_;			// メダルの数

	[SerializeField]
	Transform common_icon_prefab_;

	[SerializeField]
	BoxCollider button_col_;

	[SerializeField]
	GameObject button_obj_;

	[SerializeField]
	GameObject button_clear_obj_;

	[SerializeField]
	GameObject lock_obj_;
	
	[SerializeField]
	ExternalizedUILabel unlock_text_;    // アンロック表記

	/// <summary>
	/// Returns the ArenaBossData from the last SetPlate call, or null if SetPlate has not run yet.
	/// </summary>
	public ArenaBossData gacha_data_
	{
		get {return data_;}
	}

	public void SetPlate(int list_id, ArenaBossData data, ArenaBossPlateCallBack call_back,
					   ArenaBossPlateCallBack detail_call_back)
	{
		pool_ = GameSystem.instance.pool_system;
		call_back_ = call_back;
		detail_call_back_ = detail_call_back;
		list_id_ = list_id;
		data_ = data;
		Transform boss = null;
		// The icon is spawned from the "Menu" pool under boss_parent_. Its scale and local
		// position are then reset so it sits at the parent's origin at unit size.
		boss = pool_.Spawn("Menu", common_icon_prefab_,
						   Vector3.zero, Quaternion.identity, boss_parent_);
		boss.localScale = Vector3.one;
		boss.localPosition = Vector3.zero;
		MenuCommonIcon common_icon = boss.GetComponent<MenuCommonIcon>();
		common_icon.SetIcon(data_.boss_id_, false);

		//名前
		TextManager textManager = GameSystem.instance.text_manager;
		// Built as name, space, the "lv" text, a dot, then the level; level 12 ends the string
		// with ".12".
		name_.text = data_.name_ + " " + textManager.GetTextData("lv").text + "." + data_.level_.ToString();

		//残り時間
		if (data_.wait_ > 0) {
			time_.text = Seven.ConvertUnixTimeToTime(data.wait_, Seven.TextPattern.Remained);
		}
		else {
			time_.text = "-";
		}

		//ジェム
		gem_.text = "+" + data_.prize_gem_.ToString();

		//メダル
		medal_.text = "+" + data_.prize_medal_.ToString();

		// SetLock and SetWin must run before SetButton, because SetButton reads lock_ and win_.
		SetLock(data_.lock_, data_.unlock_story_);
		SetWin(data_.defeat_);
		SetButton();
	}

	// ボタン押下
	public void PushButton()
	{
		if (call_back_ != null) {
			call_back_(this, list_id_);
		}
	}

	// 詳細ボタン押下
	public void PushDetail()
	{
		if (detail_call_back_ != null) {
			// The detail callback always gets 0 as the id, not list_id_.
			detail_call_back_(this, 0);
		}
	}

	// ロック状態の設定
	void SetLock(bool in_lock, int unlock_story)
	{
		lock_ = in_lock;
		Color color;
		if (in_lock) {
			// Locked plates get a 50% grey tint on the window; unlocked plates get white.
			color = new Color(0.5f, 0.5f, 0.5f);
		}
		else {
			color = new Color(1.0f, 1.0f, 1.0f);
		}
		window_.color = color;
		lock_obj_.SetActive(in_lock);

		//アンロック文言
		string str_unlock = GameSystem.instance.text_manager.GetTextData("arena_boss_unlock_help").text;
		// The story number is zero-padded to two digits, so 3 becomes "03", before it goes into
		// the help text.
		str_unlock = string.Format(str_unlock, unlock_story.ToString("D2"));
		unlock_text_.text = str_unlock;
	}

	void SetWin(bool in_win)
	{
		win_ = in_win;
	}
	
	// ボタンのセット
	void SetButton()
	{
		// Lock takes priority: a locked plate hides both buttons even if it is also defeated.
		if (lock_) {
			button_clear_obj_.SetActive(false);
			button_obj_.SetActive(false);
		}
		else if (win_) {
			button_clear_obj_.SetActive(true);
			button_obj_.SetActive(false);

		}
		else {
			button_clear_obj_.SetActive(false);
			button_obj_.SetActive(true);
		}

		// Taps are only accepted while the boss is unlocked and not yet defeated.
		if(win_ || lock_) {
			button_col_.enabled = false;
		}
		else {
			button_col_.enabled = true;
		}

	}
}
