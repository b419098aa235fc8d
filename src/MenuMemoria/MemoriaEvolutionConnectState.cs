/*
 * Sends the evolution request for one equipment and hands the result to the evolution effect.
 * Entry raises the model camera depth, shows loading, fades the menu out and starts the request
 * coroutine. On success the returned item counts overwrite the stored counts, and rarity and level
 * are copied onto the same object passed to MemoriaEvolutionEffectState, which plays its effect by
 * that rarity. On error the depth is restored and the power-up tab reopens with the menu faded in.
 */
using MemoriaAPI;
using MoveObject;
using UnityEngine;
using System.Collections;
using WebClient;

namespace MenuMemoria
{

	public class MemoriaEvolutionConnectState : MemoriaStateBase {
		private UserEquipParam param_;

        public MemoriaEvolutionConnectState(UserEquipParam powerup_target)
        {
            param_ = powerup_target;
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
            var api_ = new EvolutionAPI();
			api_.Request(param_);
			yield return api_.WaitForEnd();

			game_system.loading.end();

			if (!api_.is_error) {
				ConnectSuccess(api_.response);
			} else {
				context.ChangeModelDepthForEffectState(false);
                ConnectFailure();
			}
		}

		void ConnectSuccess(WebClient.API.memoria.evolutionResponse response)
		{
            var ds_ = GameSystem.instance.data_system;
            var user_ = ds_.user_param;

            foreach(var rekising_info in response.item_info)
            {
                user_.set_item_data(rekising_info.master_id, rekising_info.num);
            }

            var equip_data = response.equip_data;

            param_.rare = equip_data.rarity;
            param_.level = equip_data.level;
            SetState(new MemoriaEvolutionEffectState(param_));
        }

        private void ConnectFailure()
        {
			owner.memoria_main.menu_fade.fade_in(0);
            SetState(new PowerupTabState(param_));
        }
    }
}
