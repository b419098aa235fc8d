/*
 * Plays the emblem result effect and waits for the menu fade callback before returning to the
 * power-up tab. On entry it picks the failed effect when memoria_main.emblem_result is 0 and the
 * succeeded effect for any other value, plays it, and registers OnExeBack as the fade callback. On
 * exit it stops that same effect and restores the model camera depth.
 */
using MoveObject;

namespace MenuMemoria
{
    public class MemoriaEmblemEffectState : MemoriaStateBase
    {
        private UserEquipParam powerup_symbol_target_;
        MemoriaEffectController.MemoriaEffectType run_effect_;

        public MemoriaEmblemEffectState(UserEquipParam powerup_symbol_target)
        {
            powerup_symbol_target_ = powerup_symbol_target;
        }

        public override void OnEnter(MemoriaStateCtrl context)
        {
            switch (context.memoria_main.emblem_result)
            {
                case 0:
                    run_effect_ = MemoriaEffectController.MemoriaEffectType.SymbolFailed;
                    break;
                default:
                    run_effect_ = MemoriaEffectController.MemoriaEffectType.SymbolSucceeded;
                    break;
            }
            context.effect_controller.Play(run_effect_);

            context.memoria_main.menu_fade.SetCallBack(OnExeBack);
        }

        public override void OnExit(MemoriaStateCtrl context)
        {
            context.effect_controller.Stop(run_effect_);
            context.ChangeModelDepthForEffectState(false);
        }

        private void OnExeBack()
        {
            owner.memoria_main.menu_fade.fade_in(0);
            owner.memoria_main.menu_fade.SetCallBack(null);
            SetState(new PowerupTabState(powerup_symbol_target_));
        }
    }
}
