/*
 * Sends the skill level-up request for one equipment, optionally consuming another equipment as
 * material, and applies the result to the locally held user data. Entry raises the model camera
 * depth, shows loading, fades the menu out and starts the request. On success the returned item
 * counts overwrite stored counts, a material is removed from its list and its selector refreshed,
 * and the upgraded equipment replaces its entry or is appended when absent.
 * MemoriaSkillEffectState then gets both the new data and the original. On error depth and fade
 * are restored and RaiseRackState reopens with the same target and material.
 */
using MemoriaAPI;
using MoveObject;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;

namespace MenuMemoria
{

	public class MemoriaSkillConnectState : MemoriaStateBase {
        private UserEquipParam param_;
        /// <summary>
        /// When null, the request is sent without material, and the third RaiseRackState argument
        /// on failure becomes true.
        /// </summary>
        private UserEquipParam material_; // 素材時以外は null

		public MemoriaSkillConnectState(UserEquipParam target_equip, UserEquipParam material)
		{
			param_ = target_equip;
            material_ = material;
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			context.ChangeModelDepthForEffectState(true);
			game_system.loading.play();
			context.memoria_main.menu_fade.fade_out(0);
			context.StartCoroutine(EnterCoroutine(context));
		}

		private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
		{
			var api_ = new SkillLevelupAPI();
			if (material_ != null) api_.Request(param_, material_);
			else api_.Request(param_);
			yield return api_.WaitForEnd();

			game_system.loading.end();

			if (!api_.is_error) {
				ConnectSuccess(api_.response);
			} else {
                context.ChangeModelDepthForEffectState(false);
                context.memoria_main.menu_fade.fade_in(0);
				SetState(new RaiseRackState(param_, material_, material_ == null));
			}
		}

		private void ConnectSuccess(WebClient.API.memoria.skillLevelResponse response)
		{
			DataSystem ds_ = GameSystem.instance.data_system;
            UserParam up_ = ds_.user_param;

            foreach(var rekising_info in response.item_info)
            {
                up_.set_item_data(rekising_info.master_id, rekising_info.num);
            }

            // 素材設定されていたらEquipDataから素材削除
            if(material_ != null)
            {
                // Costume materials come from costume_list and every other kind from weapon_list;
                // the same rule picks the list for the upgraded equipment below.
                var equip_list = material_.kind_ != MemoriaKind.Costume ? up_.weapon_list : up_.costume_list;
                var target_index = equip_list.FindIndex(eq => eq.instance_id == material_.instance_id);
                equip_list.RemoveAt(target_index);

                // 素材防具/装備により表示切り替え
                if(material_.kind_ == MemoriaKind.Costume)
                {
                    owner.memoria_main.RefleshSelector(true, false);
                }
                else
                {
                    owner.memoria_main.RefleshSelector(false, true);
                }
            }

            // Equip情報更新
            var equip_data = response.equip_data;
			// A new object is built from the response, so param_ keeps the pre-upgrade values that
			// the effect state uses as its comparison baseline.
			var equip_result = new UserEquipParam(equip_data);
            var equip_list_ = equip_result.kind_ != MemoriaKind.Costume ? up_.weapon_list : up_.costume_list;
			var index = equip_list_.FindIndex(eq => eq.instance_id == equip_result.instance_id);
			if (index < 0)
            {
				Debug.LogError("NO OLD DATA WTF");
				equip_list_.Add(equip_result);
			}
			else
            {
				equip_list_[index] = equip_result;
			}

            SetState(new MemoriaSkillEffectState(equip_result, param_));
        }
    }
}
