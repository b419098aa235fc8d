/*
 * Shared base for the equipment-picking states. OnEnter spawns the selector prefab chosen by
 * selector_kind and fills it with the filtered weapon and costume lists. It wires the decide,
 * selectable, unselectable-touch and back-key callbacks to the overridable members, switches the
 * header buttons to popup mode and opens the window. OnExit restores the buttons and despawns the
 * prefab. Subclasses pick behaviour through the virtual flags and must supply OnEquipSelected and
 * OnUnselectableEquipTouched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public abstract class SelectEquipStateBase : MemoriaStateBase
	{
		protected MenuIconWindow equip_selector_;

		protected virtual MemoriaMain.MemoriaPrefabKind selector_kind { get { return MemoriaMain.MemoriaPrefabKind.MenuIconWindow; } }
		protected virtual bool show_magic_stone { get { return false; } }
		protected virtual bool multiple_select { get { return false; } }
		protected virtual bool keep_open_on_decide { get { return false; } }
		protected virtual bool equip_count_might_change { get { return false; } }

		protected abstract void OnEquipSelected(List<UserEquipParam> selected_equips);
		protected abstract void OnUnselectableEquipTouched(UserEquipParam equip);

		public override void OnEnter(MemoriaStateCtrl context)
		{
			var selector = context.memoria_main.SpawnMemoriaPrefab(selector_kind);
			equip_selector_ = selector.GetComponent<MenuIconWindow>();
			equip_selector_.show_rack = true;

			var weapons = ListupEquips(game_system.data_system.user_param.weapon_list);
			var costumes = ListupEquips(game_system.data_system.user_param.costume_list);
			// This is a reference comparison. A ListupEquips override that returns a new filtered
			// list makes the window reset after opening; the default, which returns the same list,
			// does not.
			bool param_updated = weapons != game_system.data_system.user_param.weapon_list
				|| costumes != game_system.data_system.user_param.costume_list;
			equip_selector_.Init(weapons, costumes);

			// The handler is cleared so one set by an earlier state is not kept. Subclasses can
			// set their own after calling this method.
			equip_selector_.on_selection_changed_ = null;
			equip_selector_.call_back_ = OnDecideEquip;
			equip_selector_.is_selectable_callback_ = IsSelectable;
			equip_selector_.push_unselectable_callback_ = OnUnselectableEquipTouched;
			equip_selector_.back_key_ = () => { equip_selector_.Close(BackKeyCallback); };

			context.memoria_main.menu_name.SetButtonGroup(ButtonState.Popup);
			context.memoria_main.menu_home.SetButtonGroup(ButtonState.Popup);

			// This runs before Open, so changes such as window_mode_ are used by the Open call.
			AdditionalInitialization(equip_selector_);
			equip_selector_.Open(multiple_select, equip_selector_.window_mode_, show_magic_stone ? IconWindowType.Memoria : IconWindowType.Normal, equip_count_might_change, null);
			if (param_updated) { 
				equip_selector_.ResetWindow ();
			}
		}

		protected virtual void AdditionalInitialization(MenuIconWindow selector) { }

		private void OnDecideEquip(List<UserEquipParam> selection)
		{
			if (keep_open_on_decide) {
				OnEquipSelected (selection);
			} else {
				// Unless keep_open_on_decide is set, the subclass handler runs only after the
				// close finishes.
				equip_selector_.Close (() => { OnEquipSelected (selection); });
			}
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			context.memoria_main.menu_name.SetButtonGroup(ButtonState.Normal);
			context.memoria_main.menu_home.SetButtonGroup(ButtonState.Normal);
			context.memoria_main.Despawn(selector_kind);
		}

		protected virtual void BackKeyCallback()
		{
			SetState(new MemoriaTopState());
		}

		protected virtual List<UserEquipParam> ListupEquips(List<UserEquipParam> all_equips)
		{
			return all_equips;
		}

		protected virtual bool IsSelectable(UserEquipParam equip) { return true; }

		protected bool IsUsedInDefence(UserEquipParam equip)
		{
			return GameSystem.instance.data_system.user_param.IsUsedInArenaDefence(equip);
		}
	}
}
