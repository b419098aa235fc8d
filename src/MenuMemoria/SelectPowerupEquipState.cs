/*
 * Picks an equipment to power up. Every item is selectable, and the first chosen one is passed to
 * PowerupTabState.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MenuMemoria
{
	public class SelectPowerupEquipState : SelectEquipStateBase
	{
		public SelectPowerupEquipState()
		{
		}

		protected override void OnUnselectableEquipTouched(UserEquipParam equip)
		{
			UnityEngine.Debug.LogError("UnSelected");
		}

		protected override bool IsSelectable(UserEquipParam equip)
		{
			return true;
		}

		protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
		{
			SetState(new PowerupTabState(selected_equips[0]));
		}
	}
}
