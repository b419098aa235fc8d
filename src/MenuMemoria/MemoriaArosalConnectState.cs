/*
 * Sends the awakening request for a target equipment and its materials, then mirrors the server
 * result in the cached user data. EnterCoroutine waits for the API to finish. On success the
 * target is replaced with the returned equip data, each material is removed from its list and the
 * effect state follows. On failure the menu is restored and the awake screen is rebuilt with the
 * same choices.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using WebClient.API.memoria;

namespace MenuMemoria
{
	public class MemoriaArosalConnectState : MemoriaStateBase
	{
		private UserEquipParam param_;
		private List<UserEquipParam> materials_;

		public MemoriaArosalConnectState(UserEquipParam target, List<UserEquipParam> materials)
		{
			param_ = target;
			materials_ = materials;
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			// The model depth is raised here and lowered again on failure, so it stays changed
			// only when the effect state takes over.
			context.ChangeModelDepthForEffectState(true);

			loading.play();
			context.memoria_main.menu_fade.fade_out(0);
			context.StartCoroutine(EnterCoroutine(context));
		}

		private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
		{
			var api_ = new MemoriaAPI.AwakeAPI();
			api_.Request(param_, materials_);
			yield return api_.WaitForEnd();

			game_system.loading.end();
			if (api_.is_error)
			{
				context.ChangeModelDepthForEffectState(false);
				ConnectFailure();
			}
			else
			{
				ConnectSuccess(api_.response);
			}
		}

		private void ConnectSuccess(awakeResponse response)
		{
			UserParam userParam = game_system.data_system.user_param;

			var target_list = param_.kind_ == MemoriaKind.Costume ? userParam.costume_list : userParam.weapon_list;
			int target_index = target_list.FindIndex(eq => eq.instance_id == param_.instance_id);
			// The target is swapped for a new object built from the response rather than edited in
			// place, so it keeps its position in the list.
			var updated_target = new UserEquipParam(response.equip_data);
			target_list[target_index] = updated_target;

			foreach (var material in materials_)
			{
				var consumed = material;
				var consume_list = material.kind_ == MemoriaKind.Costume ? userParam.costume_list : userParam.weapon_list;
				var removed_index = consume_list.FindIndex(eq => eq.instance_id == consumed.instance_id);
				consume_list.RemoveAt(removed_index);
			}

			bool is_csutume_removed = materials_.Any(material => material.kind_ == MemoriaKind.Costume);
			bool is_weapon_removed = materials_.Any(material => material.kind_ == MemoriaKind.Weapon);
			owner.memoria_main.RefleshSelector(is_csutume_removed, is_weapon_removed);

			SetState(new MemoriaArosalEffectState());
		}

		private void ConnectFailure()
		{
			owner.ChangeModelDepthForEffectState(false);

			owner.memoria_main.menu_fade.fade_in(0);

			SetState(new MemoriaAwakeState(param_, materials_));
		}
	}
}
