/*
 * Sends the training power-up request and passes the new level to the training effect. Buttons are
 * off during the request and restored to their earlier state afterwards. The newbie tutorial uses
 * TutorialPowerupAPI and other cases PowerupAPI, both through IPowerupAPI with
 * memoria_main.training_cnt as the count. On success, remaining item counts overwrite stored
 * counts and the level is copied onto the target before MemoriaTrainingEffectState; on error,
 * depth and fade are restored and the power-up tab reopens.
 */
using MemoriaAPI;
using MoveObject;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;

namespace MenuMemoria
{

	public class MemoriaTrainingConnectState : MemoriaStateBase {
        private UserEquipParam param_;

        public MemoriaTrainingConnectState(UserEquipParam powerup_target)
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
			// Saved so the button state from before the request is restored rather than a fixed
			// one.
			var original_state = button_system.state;
			button_system.state = ButtonState.Off;
			var is_tutorial = game_system.tutorial_system.is_newbie_tutorial;
			IPowerupAPI api;
			if (is_tutorial)
			{
				api = new TutorialPowerupAPI();
			}
			else
			{
				api = new PowerupAPI();
			}
            api.Request(param_, context.memoria_main.training_cnt);
			yield return api.WaitForEnd();

			game_system.loading.end();
			button_system.state = original_state;

			if (!api.is_error) {
				ConnectSuccess(api.powerup_response);
			} else {
				context.ChangeModelDepthForEffectState(false);
                ConnectFailure();
			}
		}

		void ConnectSuccess(IPowerupResponse response)
		{
            var ds_ = GameSystem.instance.data_system;
            var user_ = ds_.user_param;

            foreach(var rekising_info in response.remained_items)
            {
                user_.set_item_data(rekising_info.master_id, rekising_info.num);
            }

            var equip_data = response.equip_result;

            param_.level = equip_data.level;
            SetState(new MemoriaTrainingEffectState(param_));
        }

        private void ConnectFailure()
        {
			owner.memoria_main.menu_fade.fade_in(0);
			SetState(new PowerupTabState(param_));
        }
    }
}
