/*
 * Lets the player pick one material for a given slot of an awakening. Only equipment with the
 * required master id is listed. A candidate is selectable when its rack reaches the required rack,
 * it is not the target itself, it can be a material and it is not used in arena defence. Picking
 * and backing out both rebuild MemoriaAwakeState with the target and material list; a pick first
 * replaces the entry at index_.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class SelectAwakeMaterialState : SelectEquipStateBase
	{
		private UserEquipParam awake_target_;
		private List<UserEquipParam> material_list_;
		private int index_;
		private int required_master_id_;
		private int required_rack_;

		public SelectAwakeMaterialState(UserEquipParam awake_target, List<UserEquipParam> material_list, int index, int required_master_id, int required_rack)
		{
			awake_target_ = awake_target;
			material_list_ = material_list;
			index_ = index;
			required_master_id_ = required_master_id;
			required_rack_ = required_rack;
		}

		protected override MemoriaMain.MemoriaPrefabKind selector_kind { get { return MemoriaMain.MemoriaPrefabKind.MaterialSelectWindow; } }

		protected override void AdditionalInitialization(MenuIconWindow selector)
		{
			// The window shows costumes or weapons according to the kind of the required master
			// id, not the target's kind.
			if (Seven.GetDictionaryKind_Enum(required_master_id_) == GameDefine.TYPE.ITEM_TYPE_COSTUME)
				selector.window_mode_ = SelectWindowMode.Costume;
			else
				selector.window_mode_ = SelectWindowMode.Weapon;
		}

		protected override void BackKeyCallback()
		{
			var prev = new MemoriaAwakeState(awake_target_, material_list_);
			SetState(prev);
		}

		protected override bool IsSelectable(UserEquipParam equip)
		{
			return equip.id == required_master_id_ &&
				equip.rack >= required_rack_ &&
				equip.instance_id != awake_target_.instance_id &&
				equip.can_be_material &&
				!IsUsedInDefence(equip);
		}

		protected override List<UserEquipParam> ListupEquips(List<UserEquipParam> all_equips)
		{
			return all_equips.Where(eq => eq.id == required_master_id_).ToList();
		}

		protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
		{
			//変動があったため親Stateをもう一度作成
			material_list_[index_] = selected_equips[0];
			// The list is changed in place before being handed on, so the awake state sees the new
			// material at slot index_. Only the first selected item is used.
			var prev = new MemoriaAwakeState(awake_target_, material_list_);
			SetState(prev);
		}

		protected override void OnUnselectableEquipTouched(UserEquipParam equip)
		{
			// Checks run in order and only the first matching reason is shown. For example, a
			// locked support item with the right id and rack gets the combined message. If none
			// match, no popup appears.
			if (equip.instance_id == awake_target_.instance_id)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_cant_constume_itself_awake");
			else if (equip.id != required_master_id_)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_cant_be_material_equip");
			else if (equip.rack < required_rack_)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_not_enough_rack");
			else if (equip.is_lock && equip.is_main)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_and_locked");
			else if (equip.is_lock)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_locked_equip");
			else if (equip.is_main)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_equip");
			else if (IsUsedInDefence(equip))
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_used_in_arena_defence");
		}
	}
}
