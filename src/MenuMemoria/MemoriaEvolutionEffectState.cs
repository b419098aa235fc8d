/*
 * Plays the evolution effect by the target's rare value, which the connect state has just updated,
 * and returns to the power-up tab when the menu fade calls OnExeBack. On exit it stops the effect
 * and puts the model camera back to its default depth.
 */
using MoveObject;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaEvolutionEffectState : MemoriaStateBase
    {
        private UserEquipParam evolution_target_;

        public MemoriaEvolutionEffectState(UserEquipParam evolution_target)
        {
            evolution_target_ = evolution_target;
        }

        public override void OnEnter(MemoriaStateCtrl context)
        {
            context.effect_controller.Play(MemoriaEffectController.MemoriaEffectType.Evolution, evolution_target_.rare);
            context.memoria_main.menu_fade.SetCallBack(OnExeBack);
        }

        public override void OnExit(MemoriaStateCtrl context)
        {
            context.effect_controller.Stop(MemoriaEffectController.MemoriaEffectType.Evolution);
            context.ChangeModelDepthForEffectState(false);
        }

        private void OnExeBack()
        {
            owner.memoria_main.menu_fade.fade_in(0);
            owner.memoria_main.menu_fade.SetCallBack(null);
            SetState(new PowerupTabState(evolution_target_));
        }
    }
}
