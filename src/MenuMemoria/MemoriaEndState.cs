/*
 * Leaves the memoria menu for another scene. It turns buttons off, fades the screen to black,
 * waits for the fade to end plus one more frame, starts the simple loading tips and waits until
 * they report playing, then asks the scene controller to load the stored scene name. Leaving this
 * state releases memoria_main.
 */
using UnityEngine;
using System.Collections;


namespace MenuMemoria
{

    public class MemoriaEndState : MemoriaStateBase
    {
		private string next_scene_name_;

		public MemoriaEndState(string next_scene) {
			next_scene_name_ = next_scene;
		}

        public override void OnEnter(MemoriaStateCtrl context)
        {
			button_system.state = ButtonState.Off;
            context.StartCoroutine(EnterCoroutine(context));
        }
		public override void OnExit(MemoriaStateCtrl context)
		{
            context.memoria_main.Release();
		}

		private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
		{
			// 黒Fade
			game_system.fade.fade_out(Color.black, 0);

			while (!game_system.fade.is_end) {
				yield return null;
			}

			yield return null;

			// ロードティップ表示
			var loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;
			loading_tips_ctrl.play (Color.black, (int)LoadingTipsCtrl.LOADING_TYPE.SIMPLE, true);

			while(true) {
				if (loading_tips_ctrl.is_play)
					break;

				yield return null;
			}

			// シーン遷移
			var scene_ctrl = GameSystem.instance.scene_ctrl;
			scene_ctrl.setScene(next_scene_name_, false);
		}
	}
}
