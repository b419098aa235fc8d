/*
 * Shows the training result panel for the updated equipment and plays the power-up effect, then
 * returns to the power-up tab when the menu fade calls OnExeBack. On exit it despawns the panel,
 * stops the effect and restores the model camera's default depth.
 */
using MoveObject;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaTrainingEffectState : MemoriaStateBase
    {
        private UserEquipParam powerup_target_;

        public MemoriaTrainingEffectState(UserEquipParam powerup_target)
        {
            powerup_target_ = powerup_target;
        }

        public override void OnEnter(MemoriaStateCtrl context)
        {
            var result_transform = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.PowerupResult);
            var info = result_transform.GetComponent<MemoriaInfoPowerupResult>();
            info.SetData(powerup_target_);



            context.memoria_main.menu_fade.SetCallBack(OnExeBack);
            context.effect_controller.Play(MemoriaEffectController.MemoriaEffectType.Powerup);
        }

        public override void OnExit(MemoriaStateCtrl context)
        {
            context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.PowerupResult);
            context.effect_controller.Stop(MemoriaEffectController.MemoriaEffectType.Powerup);
            context.ChangeModelDepthForEffectState(false);
        }

        private void OnExeBack()
        {
            owner.memoria_main.menu_fade.fade_in(0);
            // Clearing the callback keeps a later fade from calling back into this finished state.
            owner.memoria_main.menu_fade.SetCallBack(null);
            SetState(new PowerupTabState(powerup_target_));
        }
    }
}
