/*
 * Multi-select sell screen that counts the chosen equipment, shows its total sell value and hands
 * the selection to the dismantle confirmation. The count and value widgets are spawned on every
 * enter. The widgets and the selector are despawned only when moving to MemoriaTopState. So the
 * screen stays up through the confirmation popup and the dismantle request, and a fresh instance
 * of this state takes it over when those states return here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class SelectSellEquipState : SelectEquipStateBase
	{
		private CostAmount sell_value_ui_ = null;
		private SellCount sell_count_ui_ = null;
		private bool is_after_errored_ = false;

		protected override bool multiple_select { get { return true; } }
		protected override bool keep_open_on_decide { get { return true; } }

		public SelectSellEquipState(bool is_after_errored)
		{
			is_after_errored_ = is_after_errored;
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			var count_obj = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.SellCount);
			sell_count_ui_ = count_obj.GetComponent<SellCount>();
			// If the spawned widget is not under an object named PANEL, it is moved under the
			// object found at the relative path ../PANEL.
			if (count_obj.parent.name != "PANEL")
				count_obj.parent = count_obj.Find("../PANEL").transform;

			var value_obj = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.SaleValue);
			sell_value_ui_ = value_obj.GetComponent<CostAmount>();
			if (value_obj.parent.name != "PANEL")
				value_obj.parent = value_obj.Find("../PANEL").transform;
			sell_value_ui_.mode_ = CostAmount.Mode.ShowArgument;
			sell_value_ui_.show_kind = CommonCostUI.CostKind.StrengthenStone;

			// Only an entry from MemoriaTopState runs base.OnEnter and installs
			// OnSelectionChanged. Other entries skip the base setup.
			if (context.PreviousStateIs<MemoriaTopState>())
			{
				base.OnEnter(context);
				equip_selector_.on_selection_changed_ = OnSelectionChanged;
				sell_count_ui_.count = 0;
				sell_value_ui_.amount = 0;
			}
			else if (context.PreviousStateIs<MemoriaDismantleState>())
			{
			}
			else
			{
				// After a request the selection is cleared and the counters are zeroed.
				// is_after_errored_ additionally triggers Reflesh once.
				equip_selector_ = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.MenuIconWindow).GetComponent<MenuIconWindow>();
				equip_selector_.ClearSelection();
				equip_selector_.UpdateEquipNum();
				if(is_after_errored_)
				{
					equip_selector_.Reflesh();
					is_after_errored_ = false;
				}

				sell_count_ui_.count = 0;
				sell_value_ui_.amount = 0;
			}
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			// Any other next state keeps the selector and widgets spawned.
			if (context.NextStateIs<MemoriaTopState>())
			{
				context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.SellCount);
				context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.SaleValue);
				base.OnExit(context);
			}
		}

		protected void OnSelectionChanged(List<UserEquipParam> latest_selection)
		{
			sell_count_ui_.count = latest_selection.Count;
			sell_value_ui_.amount = CalcSellValue(latest_selection);
		}

		protected int CalcSellValue(List<UserEquipParam> selection)
		{
			// A null or empty selection gives 0 without building the dictionary.
			if (selection.IsNullOrEmpty())
				return 0;

			var sell_value = new Dictionary<int, int>();
			// Seeding the stone key guarantees the final lookup succeeds even when no item yields
			// stones. Values for every returned key are summed, but only the stone total is
			// returned. For example, items giving 120 and 80 stones give 200.
			sell_value.Add(GameDefine.StrengthenStoneID, 0);
			foreach (var s in selection)
			{
				foreach (var dic_element in s.CalcSellValue())
				{
					sell_value.AddOrMod(dic_element.Key, dic_element.Value, (current_val, addition_val) =>
					{
						return current_val + addition_val;
					});
				}
			}

			return sell_value[GameDefine.StrengthenStoneID];
		}

		private int CalcStrengthStoneAmount(int base_value, int rarity, int level)
		{
			int lv = (rarity - 1) * 10 + level;
			var m = (float)lv / 10;
			var f = (float)base_value * (1 + m);
			return (int)f;
		}

		protected override bool IsSelectable(UserEquipParam equip)
		{
			return equip.can_be_material && !IsUsedInDefence(equip);
		}

		protected override void OnUnselectableEquipTouched(UserEquipParam equip)
		{
			if (equip.is_main && equip.is_lock)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_and_locked");
			else if (equip.is_lock)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_locked_equip");
			else if (equip.is_main)
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_equip");
			else if (IsUsedInDefence(equip))
				CreateErrorPopup("memoria_header_selection_failed", "memoria_is_used_in_arena_defence");
		}

		protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
		{
			// An empty decision shows an error and stays in this state.
			if(selected_equips.Count == 0)
			{
				CreateErrorPopup("memoria_header_selling_failed", "memoria_select_sell_equips");
				return;
			}
			//売却物に★3以上が含まれていたら警告出す
			if (selected_equips.Any(eq => eq.rare >= 3))
			{
				// The selection is copied for the popup callback, so later changes to the caller's
				// list do not alter what gets dismantled.
				var selection = new List<UserEquipParam>(selected_equips);

				Action<bool> yes_no_action = yes =>
				{
					if (yes)
						SetState(new MemoriaDismantleState(selection));
				};

				CreateSelectPopup("memoria_header_agreement_sell", "memoria_agreement_high_rare", yes_no_action);
			}
			else
			{
				SetState(new MemoriaDismantleState(selected_equips));
			}
		}
	}
}
