/*
 * Picks the material for raising a target's rack. Candidates are limited to the given master ids,
 * plus a special entry with instance id 70400001L. That entry is selectable only when the target's
 * can_use_magicstone is true. Choosing and backing out both rebuild RaiseRackState; backing out
 * keeps the previous material and stone flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class SelectRaiseRackMaterialState : SelectEquipStateBase
	{
		private UserEquipParam target_;
		private UserEquipParam material_;
		private bool use_stone_;
		private List<int> selectable_equip_master_ids_;

		public SelectRaiseRackMaterialState(UserEquipParam raise_rack_target, UserEquipParam material, bool use_stone, List<int> selectable_equip_master_ids)
		{
			target_ = raise_rack_target;
			material_ = material;
			use_stone_ = use_stone;
			selectable_equip_master_ids_ = selectable_equip_master_ids;
		}

		protected override MemoriaMain.MemoriaPrefabKind selector_kind { get { return MemoriaMain.MemoriaPrefabKind.MaterialSelectWindow; } }

		protected override bool show_magic_stone { get { return true; } }

		protected override void AdditionalInitialization(MenuIconWindow selector)
		{
			// The window follows the target's kind, so a costume target lists costumes.
			selector.window_mode_ = (target_.kind_ == MemoriaKind.Costume) ? SelectWindowMode.Costume : SelectWindowMode.Weapon;
		}

		protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
		{
			// The special entry becomes a null material with the third argument true. Any other
			// pick becomes the material with it false, dropping an earlier stone choice.
			if (selected_equips[0].instance_id == 70400001L && selected_equips[0].id == 0)
				SetState(new RaiseRackState(target_, null, true));
			else
				SetState(new RaiseRackState(target_, selected_equips[0], false));
		}

		protected override void BackKeyCallback()
		{
			var current = new RaiseRackState(target_, material_, use_stone_);
			SetState(current);
		}
		protected override bool IsSelectable(UserEquipParam equip)
		{
			// This check comes first, so the special entry skips the material, self and defence
			// checks and depends only on the target.
			if (equip.instance_id == 70400001L)
				return target_.can_use_magicstone;

			if (!equip.can_be_material)
				return false;
			if (equip.instance_id == target_.instance_id)
				return false;
			if (IsUsedInDefence(equip))
				return false;

			return selectable_equip_master_ids_.Contains(equip.id);
		}

		protected override List<UserEquipParam> ListupEquips(List<UserEquipParam> all_equips)
		{
			return all_equips.Where(eq => selectable_equip_master_ids_.Contains(eq.id)).ToList();
		}

		protected override void OnUnselectableEquipTouched(UserEquipParam equip)
		{
			// Reasons are tried in order and only the first match is shown. A special entry that
			// fails is reported with the cant_use_magicstone message before the master-id check is
			// reached.
			if (equip.instance_id == target_.instance_id)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_cant_consume_itself_rack");
			else if(equip.instance_id == 70400001L && !target_.can_use_magicstone)
				CreateErrorPopup("memoria_header_selection_failed", "cant_use_magicstone");
			else if(!selectable_equip_master_ids_.Contains(equip.id))
				CreateErrorPopup("memoria_header_selection_failed", "memoria_cant_be_material_equip");
			else if (equip.is_lock && equip.is_main)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_and_locked");
			else if (equip.is_lock)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_locked_equip");
			else if (equip.is_main)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_equip");
			else if(IsUsedInDefence(equip))
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_used_in_arena_defence");
		}
	}
}
