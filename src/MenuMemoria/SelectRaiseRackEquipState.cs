/*
 * Picks an equipment whose rack or skills can still be raised, and passes the first choice to
 * RaiseRackState with no material.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class SelectRaiseRackEquipState : SelectEquipStateBase
	{
		
		public SelectRaiseRackEquipState()
		{
		}

		protected override bool IsSelectable(UserEquipParam equip)
		{
			if (equip.id == 0 || equip.instance_id == 70400001L)
				return false;

			var skill_list = new EquipSkillList(equip);
			var all_skills = skill_list.all_skills;

			// An item is selectable while its rack is below 10 or any unlocked skill is under
			// level 5. For example, rack 10 with all unlocked skills at level 5 is refused.
			return equip.rack < 10 || all_skills.Where(skill => skill.is_unlocked).Any(skill => skill.skill_level < 5);
		}

		protected override void OnUnselectableEquipTouched(UserEquipParam equip)
		{
			CreateErrorPopup("memoria_header_selection_failed", "memoria_already_max_rack_skill_level");
		}

		protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
		{
			SetState(new RaiseRackState(selected_equips[0], null, false));
		}
	}
}
