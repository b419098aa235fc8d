/*
 * Shows the post-purchase result popup. Spawning resets the summon sub-window, sets the
 * "restore_success" title and opens the popup. The back key first goes to a pending skill-up
 * window. Otherwise closing restores all buttons, runs call_back_ and returns the popup to the
 * "Shop" pool.
 */
using UnityEngine;

public class ShopEndWindow : PopupBase {
	public System.Action call_back_;

	[SerializeField] LocalizeUILabel localize_ = null;
	[SerializeField] ExternalizedUILabel label_ = null;
	[SerializeField] GameObject extention_object_ = null;
	[SerializeField] ExternalizedUILabel extention_after_ = null;
	[SerializeField] LocalizeUILabel extention_label_ = null;
	[SerializeField] LocalizeUILabel title_label_ = null;
	[SerializeField] ShopBoughtSummonWindow summon_window_ = null;

	/// <summary>
	/// SetText clears the localize key and writes plain text; SetKey sets a localized key with
	/// optional insert strings.
	/// </summary>
	public void SetText(string text) {
		localize_.Key = null;
		label_.text = text;
	}

	public void SetKey(string key, string[] insert_text = null) {
		localize_.Key = key;
		localize_.InsertText = insert_text;
	}

	public void SetExtention(bool active, int after=0, string key="") {
		if(active){
			extention_object_.SetActive(active);
			extention_after_.text = after.ToString();
			extention_label_.Key = key;
		} else {
			extention_object_.SetActive(active);
		}
	}

	protected override void OnSpawned() {
		summon_window_.Initialized ();
		SetTitleKey ("restore_success");
		base.Open();
	}

	/// <summary>
	/// While a skill-up is pending, the back key opens the skill-up window and the popup stays
	/// open.
	/// </summary>
	protected override void OnBackKey() {
		if (summon_window_.is_skill_up_) {
			summon_window_.OpenSkillUpWindow ();
			return;
		}
		base.OnBackKey();
		Close(CloseWindow);
	}

	void CloseWindow() {
		GameSystem.instance.button_system.state = ButtonState.All;
		call_back_ ();
		GameSystem.instance.pool_system.Despawn ("Shop", this.transform);
	}

	public void SetTitleKey(string key) {
		title_label_.Key = key;
	}

	/// <summary>
	/// Skipped when the summon is not in the user's list or its limit_break is 1; otherwise the
	/// summon window shows its info.
	/// </summary>
	public void SetSummonRaiseRack(int master_id) {
		WebClient.Struct.SummonData summon_data = game_system.data_system.user_param.summon_list.Find(data=>data.summon_id==master_id);
		if (summon_data == null || summon_data.limit_break == 1) {
			return;
		}

		summon_window_.SetSummonInfoText(this, summon_data);
	}
}
