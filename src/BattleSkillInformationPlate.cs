/*
 * Displays one skill slot. SetText fills the name, flavor text, icon, level and wait time from a
 * SkillStatus, and enables tapping only when a callback is given. SetEmpty instead shows a greyed
 * empty or rarity-locked slot. A tap reaches PushIcon, which hands the stored SkillStatus to the
 * callback. SetLinkGrowthType chooses which text key the link-skill level label shows.
 */
using UnityEngine;
using System;
using Common.UI;
using System.Collections.Generic;

/// <summary>
/// スキル情報のロジック
/// </summary>
public class BattleSkillInformationPlate : MonoBehaviour
{
	[SerializeField]
	private ButtonObj button_obj_;

	[SerializeField]
	private UILabel skill_name_label_text_;

	[SerializeField]
	private MenuCommonIcon skill_icon;

	[SerializeField]
	private UILabel information_text;

	[SerializeField]
	private UILabel wait_time;

	[SerializeField]
	private GameObject wait_obj_;	//ターンアイコンとwait_time表示の表示・非表示

	[SerializeField]
	private UILabel unlock_text_;

	[SerializeField]
	private GameObject skill_enpty;	//枠のスキルと合言葉の表示・非表示

	[SerializeField]
	private GameObject skill_fill;	//空の合言葉テキスト

	[SerializeField]
	private UISprite skill_prate;

	[SerializeField] private LocalizeUILabel skill_lv_label_;

	[SerializeField]
	private BoxCollider box_collider_;

	[SerializeField]
	private GameObject link_effect_mark_;

	SkillInfoCallBack call_back_;
	SkillStatus skill_data_;

	[SerializeField]
	private LocalizeUILabel link_skill_level_by_;

	/// <summary>
	/// リンクエフェクト時の文言を切り替える
	/// 0:HP、1:防御力 2:攻撃力
	/// </summary>
	[SerializeField]
	private List<string> link_growth_type_keys_;

	[Obsolete("Use SkillStatus instead")]
	public void SetText(int skill_master_id, int skill_level, bool is_link_skill, SkillInfoCallBack call_back, ButtonState button_state = ButtonState.Popup)
	{
		// Wraps the legacy arguments in a SkillStatus and delegates to the SkillStatus overload.
		var skill_data = new SkillStatus(6, 6, 
			skill_master_id, skill_level, is_link_skill);
		SetText(skill_data, call_back, button_state);
	}

	public void SetLinkGrowthType(bool activation, GameDefine.LINK_EFFECT_DATA_TYPE growth_type, int skill_level)
	{
		// Plates without this label skip the method entirely.
		if (link_skill_level_by_ == null)
		{
			return;
		}

		link_skill_level_by_.enabled = activation;

		// Costume limit break uses key index 1 and weapon limit break uses index 2; every other
		// growth type falls back to index 0.
		switch (growth_type)
		{
		case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LIMIT_BREAK:
			link_skill_level_by_.Key = link_growth_type_keys_[1];
			break;
		case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LIMIT_BREAK:
			link_skill_level_by_.Key = link_growth_type_keys_[2];
            break;
		default:
			link_skill_level_by_.Key = link_growth_type_keys_[0];
			break;
		};
	}
		

	public void SetText(SkillStatus skill_data, SkillInfoCallBack call_back, ButtonState button_state = ButtonState.Popup)
	{
		// Each fill starts with the link level label disabled; the HP type passed here only
		// selects key 0.
		SetLinkGrowthType(false, GameDefine.LINK_EFFECT_DATA_TYPE.HP, skill_data.skill_level);

		skill_data_ = skill_data;

		// Tapping is off by default, and only a non-null callback turns the collider back on, so a
		// reused plate never keeps an old callback.
		call_back_ = null;
		box_collider_.enabled = false;
		button_obj_.state     = button_state;
		if(call_back != null)
		{
			box_collider_.enabled = true;
			call_back_ = call_back;
		}

		if (link_effect_mark_ != null)
		{
			link_effect_mark_.SetActive(skill_data.is_link_skill);
		}

		skill_enpty.SetActive(true);
		skill_fill.SetActive(false);
		// The full white tint undoes the grey that SetEmpty applies.
		skill_prate.color = new Color(1,1,1, 1);

		int master_skill_id = skill_data.skill_master_id;
		int skill_level = skill_data.skill_level;
		SetIcon(master_skill_id);
		SetSkillLevel(skill_level);
		skill_name_label_text_.text = Seven.GetName(master_skill_id);
		information_text       .text = Seven.GetFlavor(master_skill_id, skill_level);

		if (skill_data.base_wait_time == 0)
		{
			// 待機時間が0のスキルは待機時間アイコンを非表示にする
			wait_obj_.SetActive(false);
		}
		else
		{
			wait_obj_.SetActive(true);
			// The label shows grown_wait_time, while the decision to hide it uses base_wait_time.
			wait_time.text = skill_data.grown_wait_time.ToString();
		}
	}

	public void SetEmpty(int unlock_rarity = -1)
	{
		// A value of -1 means there is no rarity lock and the slot reads Empty. Any other value is
		// formatted into the memoria_unlock_by_rarity text.
		if(unlock_rarity != -1)
		{
			unlock_text_.text = string.Format(GameSystem.instance.text_manager.GetTextData("memoria_unlock_by_rarity").text, unlock_rarity);
		}
		else
		{
		unlock_text_.text = "Empty";
		}
		// Like SetText, this null-checks link_effect_mark_.
		if (link_effect_mark_ != null)
		{
			link_effect_mark_.SetActive(false);
		}
		skill_enpty.SetActive(false);
		skill_fill.SetActive(true);
		box_collider_.enabled = false;
		// The grey tint marks the slot as empty until SetText resets it to white.
		skill_prate.color = new Color(0.5803922f,0.5803922f,0.5803922f,1);
	}

	private void SetIcon(int skill_id)
	{
		skill_icon.enabled = true;
		skill_icon.SetIcon(skill_id, false);
	}

	/// <summary>
	/// アイコンをタッチしたときの処理
	/// </summary>
	/// <remarks>
	/// SendMessage用のため引数なしで宣言しています
	/// </remarks>
	private void PushIcon()
	{
		// A tap before any SetText with a callback does nothing.
		if(call_back_ != null)
		{
			call_back_.Invoke(skill_data_);
		}
	}

	private void SetSkillLevel(int skill_lv)
	{
		// The level is inserted into the memoria_level localized key, so level 5 supplies "5".
		if(skill_lv_label_ != null)
		{
			skill_lv_label_.Key = "memoria_level";
			skill_lv_label_.InsertText = new string[] { skill_lv.ToString() };
		}
	}
}
