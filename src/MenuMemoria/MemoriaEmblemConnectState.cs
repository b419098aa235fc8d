/*
 * Runs the network step of an emblem power-up. On entry it raises the model camera depth, shows
 * the loading indicator, fades the menu out, and starts a coroutine that sends a SymbolPowerupAPI
 * request for the first symbol of the target with a count of 1. On success it deducts the cost
 * from the user's item count, replaces that symbol, stores the result in
 * memoria_main.emblem_result and moves to MemoriaEmblemEffectState, which reads that value. On
 * error it restores the depth, fades the menu in and returns to PowerupTabState.
 */
using MemoriaAPI;
using MoveObject;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;
using WebClient.API.memoria;
using WebClient.Struct;

using CostKind = CommonCostUI.CostKind;


namespace MenuMemoria
{

    public class MemoriaEmblemConnectState : MemoriaStateBase
    {
        private UserEquipParam param_;
        /// <summary>
        /// The cost kind's integer value serves as the item master id, and the paired amount is
        /// subtracted locally after success.
        /// </summary>
        private KeyValuePair<CostKind, int> cost_id_amount_pair_;

        public MemoriaEmblemConnectState(UserEquipParam powerup_emblem_target
            , KeyValuePair<CostKind, int> cost_id_amount_pair)
        {
            param_ = powerup_emblem_target;
            cost_id_amount_pair_ = cost_id_amount_pair;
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
            var api_ = new SymbolPowerupAPI();
            api_.Request(param_.symbol[0], 1);
            yield return api_.WaitForEnd();

            game_system.loading.end();

            if (!api_.is_error)
            {
                ConnectSuccess(api_.response);
            }
            else
            {
                context.ChangeModelDepthForEffectState(false);
                ConnectFailure();
            }
        }

        private void ConnectSuccess(symbolPowerUpResponse response)
        {
            var ds_ = GameSystem.instance.data_system;
            var user_ = ds_.user_param;
            var cost_kind = cost_id_amount_pair_.Key;
            var master_id = (int)cost_kind;

            // アイテム現在値操作
            var base_item = user_.item_list.Find(item => item.id == master_id);
            // The new count is computed from the locally held count, not read from the response;
            // for example, a count of 12 with a cost of 3 is stored as 9.
            user_.set_item_data(master_id, base_item.item_count - cost_id_amount_pair_.Value);

            param_.symbol[0] = new SymbolParam(response.symblo_data);
            foreach (var result in response.result_list)
            {
                // Each entry overwrites emblem_result, so only the last result in the list reaches
                // the effect state.
                owner.memoria_main.emblem_result = result.result;

                // 俺得表示
                Debug.Log(result.sub_effect.param_type);
                Debug.Log(result.sub_effect.value);
                Debug.Log(result.sub_effect.level);
            };

            // 成功失敗に応じて演出ステート切り替え
            SetState(new MemoriaEmblemEffectState(param_));
        }

        private void ConnectFailure()
        {
            owner.memoria_main.menu_fade.fade_in(0);
            SetState(new PowerupTabState(param_));
        }
    }
}
