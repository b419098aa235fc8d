/*
 * Sends the dismantle request for the chosen equipment and applies the result to the cached user
 * data. On success each returned item count is written into the user's items, the dismantled
 * costumes and weapons are removed from their lists by instance id, and the selectors are
 * refreshed. Both outcomes return to SelectSellEquipState, with the flag telling it whether an
 * error happened.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using WebClient.API.memoria;
using WebClient.Struct;

namespace MenuMemoria
{
	public class MemoriaDismantleConnectState : MemoriaStateBase
	{
		private List<UserEquipParam> param_list_;

		public MemoriaDismantleConnectState(List<UserEquipParam> dismantle_equips)
		{
			param_list_ = dismantle_equips;
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			loading.play();
			context.memoria_main.menu_fade.fade_out(0);
			context.StartCoroutine(EnterCoroutine(context));
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			context.memoria_main.menu_fade.fade_in(0);
			context.memoria_main.menu_fade.SetCallBack(null);
		}

		private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
		{
			var api_ = new MemoriaAPI.DismantleAPI();
			// The request takes the ids held by memoria_main, not param_list_. param_list_ is used
			// only afterwards, to decide what to remove locally.
			api_.Request(context.memoria_main.costume_id_, context.memoria_main.weapon_id_);
			yield return api_.WaitForEnd();
			loading.end();

			if (!api_.is_error)
			{
				ConnectSuccess(api_.response);
			}
			else
			{
				ConnectFailure();
			}
		}

		private void ConnectSuccess(dismantleResponse response)
		{
			UserParam userParam = game_system.data_system.user_param;
			foreach (var item in response.item_info)
			{
				userParam.set_item_data(item.master_id, item.num);
			}

			var lost_costumes = param_list_.Where(eq => eq.kind_ == MemoriaKind.Costume).Select(eq => eq.instance_id).ToList();
			var lost_weapons = param_list_.Where(eq => eq.kind_ == MemoriaKind.Weapon).Select(eq => eq.instance_id).ToList();

			// Removal matches against the collected instance ids, so an id that is no longer in
			// the list simply removes nothing.
			userParam.costume_list.RemoveAll(cos => lost_costumes.Contains(cos.instance_id));
			userParam.weapon_list.RemoveAll(wp => lost_weapons.Contains(wp.instance_id));
			bool is_csutume_removed = lost_costumes.Any();
			bool is_weapon_removed = lost_weapons.Any();
			owner.memoria_main.RefleshSelector(is_csutume_removed, is_weapon_removed);

			SetState(new SelectSellEquipState(false));
		}

		private void ConnectFailure()
		{
			SetState(new SelectSellEquipState(true));
		}
	}
}
