/*
 * Shows the skill level-up effect and then decides where to go. On entry it hides the Effect layer
 * from the model camera and compares skill levels of the upgraded equipment against the original,
 * position by position. If any differ, it spawns a result panel; it also registers the fade
 * callback and plays the effect. The callback only sets a flag, which OnUpdate polls so the
 * transition runs in the update loop. OnExit undoes the layer, effect, panel and depth changes.
 */
using MoveObject;
using UnityEngine;
using System.Linq;

namespace MenuMemoria
{
    public class MemoriaSkillEffectState : MemoriaStateBase
    {
        bool is_end_;
        UserEquipParam raise_target;
        UserEquipParam before;
        /// <summary>
        /// Records whether the result panel was spawned, so OnExit despawns it only in that case.
        /// </summary>
        bool show_result;

        public MemoriaSkillEffectState(UserEquipParam raise_target, UserEquipParam before)
        {
            this.raise_target = raise_target;
            this.before = before;
        }


        public override void OnEnter(MemoriaStateCtrl context)
        {
            context.SettingEffectPlayCameraLayer(true);

            var after_list = new EquipSkillList(raise_target).all_skills;
            var before_list = new EquipSkillList(before).all_skills;

            // before_list is indexed with after_list's positions, so it must hold at least as many
            // entries in the same order; the first level difference ends the scan.
            for (int i = 0; i < after_list.Count; i++)
            {
                var after = after_list[i];
                var before_one = before_list[i];

                if (after.skill_level != before_one.skill_level)
                {
                    show_result = true;
                    break;
                }
            }

            if (show_result)
            {
                var info = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.RaiseRackResult).
                    GetComponent<MemoriaInfoRaiseRackResult>();
                info.SetData(raise_target, before);
            }

            context.memoria_main.menu_fade.SetCallBack(OnExeBack);
            context.effect_controller.Play(MemoriaEffectController.MemoriaEffectType.RaiseRack);
        }

        public override void OnExit(MemoriaStateCtrl context)
        {

            context.effect_controller.Stop(MemoriaEffectController.MemoriaEffectType.RaiseRack);
            context.SettingEffectPlayCameraLayer(false);
            if (show_result)
            {
                context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.RaiseRackResult);
                show_result = false;
            }
            context.ChangeModelDepthForEffectState(false);
        }


        public override void OnUpdate(MemoriaStateCtrl context)
        {
            if (is_end_)
            {

                context.memoria_main.menu_fade.fade_in(0);
                context.memoria_main.menu_fade.SetCallBack(null);

                // 10段まで行っているかどうか
                bool over_11 = raise_target.rack < 10;

                // スキルレベルがMAXに到達していないスキルがあるか
                var skill_list = new EquipSkillList(raise_target).all_skills_but_dummy;
                // Dummy skills are ignored, and the check is true when any unlocked skill has a
                // level below 5; an empty list gives false.
                bool can_get_more_skill = skill_list.Count > 0 && skill_list.Where(skill => skill.is_unlocked).Any(skill => skill.skill_level < 5);

                // 上限に達していなければ強化画面へ戻る
                if (over_11 || can_get_more_skill)
                {
                    SetState(new RaiseRackState(raise_target, null, false));
                }
                else
                {
                    // 上限に達しているのでメモリア一覧へ戻る
                    context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.RaiseRackPage);
                    context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.CostAmount);

                    context.model_initializer.Release();
                    SetState(new SelectRaiseRackEquipState());
                }
            }
            
        }

        private void OnExeBack()
        {
            is_end_ = true;
        }
    }
}
