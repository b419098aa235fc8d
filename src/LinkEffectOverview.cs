/*
 * Renders one link effect: six stat modifiers, an icon chosen by equipment kind, localized name
 * and guide keys, and one skill plate per linked skill. Initialize first calls PrepareInstance,
 * which creates the icon once and grows a reusable pool of plates so at least the needed number
 * exists. It then fills the labels and icon, and SetSkillData writes the plates. Extra plates from
 * earlier, longer links are hidden rather than destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;

public class LinkEffectOverview : MonoBehaviour
{
	[SerializeField]
	MenuCommonIcon icon_prefab_;
	MenuCommonIcon icon_instance_;

	[SerializeField]
	BattleSkillInformationPlate skill_plate_prefab_;

	[SerializeField, Header("Refer in prefab")]
	Transform icon_parent_;

	[SerializeField] UIGrid skill_plate_parent_;
	[SerializeField] LocalizeUILabel effect_name_;
	[SerializeField] string effect_name_textkey_header_;
	[SerializeField] LocalizeUILabel effect_guide_;
	[SerializeField] string effect_guide_textkey_header_;
	[SerializeField] List<ExternalizedUILabel> parameter_labels_;
	[SerializeField] string value_to_string_format_;

	[SerializeField]
	int icon_depth_;

	SkillInfoCallBack OpenSkillDetail;
	List<BattleSkillInformationPlate> skill_plate_instances_ = new List<BattleSkillInformationPlate>();

	public void Initialize(UserEquipParam owner, LinkDataAccessor.LinkData link_single, SkillInfoCallBack open_skill_detail)
	{
		OpenSkillDetail = open_skill_detail;
		// The list is materialized once so the same entries size the plate pool and then fill it.
		var plate_data = link_single.LinkedSkillIDs.ToList();
		PrepareInstance(plate_data.Count);

		// parameter_labels_ must hold six labels in this order: hp, attack, defense, speed,
		// critical rate, critical power.
		parameter_labels_[0].text = link_single.mod_hp.ToString(value_to_string_format_);
		parameter_labels_[1].text = link_single.mod_atk.ToString(value_to_string_format_);
		parameter_labels_[2].text = link_single.mod_def.ToString(value_to_string_format_);
		parameter_labels_[3].text = link_single.mod_spd.ToString(value_to_string_format_);
		parameter_labels_[4].text = link_single.mod_crit_rate.ToString(value_to_string_format_);
		parameter_labels_[5].text = link_single.mod_crit_pow.ToString(value_to_string_format_);

		int icon_id = 0;
		bool is_subicon = false;

		// Costumes use the costume-detail icon settings; every other kind uses the weapon-detail
		// ones.
		if (owner.kind_ == MemoriaKind.Costume)
		{
			icon_id = link_single.icon_id_at_costume_detail;
			is_subicon = link_single.is_subicon_at_costume_detail;
		}
		else
		{
			icon_id = link_single.icon_id_at_weapon_detail;
			is_subicon = link_single.is_subicon_at_weapon_detail;
		}

		icon_instance_.SetIcon(icon_id, is_subicon);

		SetSkillData(owner, plate_data);

		// "D6" zero-pads the effect id to six digits: id 42 gives the header followed by "000042".
		effect_name_.Key = effect_name_textkey_header_ + link_single.effect_id.ToString("D6");
		effect_guide_.Key = effect_guide_textkey_header_ + link_single.effect_id.ToString("D6");
	}

	void PrepareInstance(int linked_skill_count)
	{
		if (icon_instance_ == null)
		{
			icon_instance_ = Seven.Instantiate(icon_prefab_, icon_parent_);

			// The depth offset is applied only once, when the icon is created, so repeated
			// Initialize calls do not keep raising it.
			foreach (var item in icon_instance_.GetComponentsInChildren<UIWidget>())
			{
				item.depth += icon_depth_;
			}
		}

		var parent = skill_plate_parent_.transform;

		// The pool only grows. With 2 plates already made and 5 needed, this creates 3, named
		// PLATE2 to PLATE4.
		for (var on_preparing = skill_plate_instances_.Count; on_preparing < linked_skill_count; on_preparing++)
		{
			var obj = Seven.Instantiate(skill_plate_prefab_, parent);
			obj.gameObject.name = "PLATE" + skill_plate_instances_.Count;
			skill_plate_instances_.Add(obj);
		}

		// Only the first linked_skill_count plates stay active, so SetSkillData can address them
		// as 0 to count - 1.
		for (var turn = 0; turn < skill_plate_instances_.Count; turn++)
		{
			skill_plate_instances_[turn].gameObject.SetActive(turn < linked_skill_count);
		}

		// The grid is repositioned after the active set changes so hidden plates leave no gaps.
		skill_plate_parent_.Reposition();
	}

	void SetSkillData(UserEquipParam owner, List<DicLinkEffectData> skills)
	{
		for (int skill_index = 0; skill_index < skills.Count; skill_index++)
		{
			// The skill level comes from Seven.ToSkillLevel for the effect type and owner, and the
			// same value is passed to SetLinkGrowthType below.
			var skill_status = new SkillStatus(owner.rare, 1, skills[skill_index].value, Seven.ToSkillLevel(skills[skill_index].CastedEffectType, owner), true);
			skill_plate_instances_[skill_index].SetText(skill_status, OpenSkillDetail, ButtonState.Window);
			skill_plate_instances_[skill_index].SetLinkGrowthType(true, skills[skill_index].CastedEffectType, skill_status.skill_level);
		}
	}
}
