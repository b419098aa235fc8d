/*
 * Serves as the first state of the memoria menu. It turns buttons off, initialises memoria_main,
 * waits each frame until the figure has loaded, picks a random figure animation from 0 up to but
 * not including Figure.FigureAnim.NUM, and initialises the model and effect helpers. It then goes
 * to MemoriaRefreshNewConnectState when launcher entry 2 carries a NEW badge, and otherwise
 * straight to MemoriaTopState.
 */
using UnityEngine;
using System.Collections;

namespace MenuMemoria
{
	public class MemoriaInitState : MemoriaStateBase
	{
		public override void OnEnter(MemoriaStateCtrl context)
		{
			button_system.state = ButtonState.Off;
			context.StartCoroutine(EnterCoroutine(context));
		}

		private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
		{
			// Init.
			{
				context.memoria_main.Init();

				while (true) {
					if (context.memoria_main.figure_ctrl.is_load)
						break;

					yield return null;
				}

				context.memoria_main.SetFigureType(Random.Range(0, (int)Figure.FigureAnim.NUM));
				context.model_initializer.Init();
				context.effect_controller.Init();
			}


            if (HasNewMemoria())
            {
                SetState(new MemoriaRefreshNewConnectState());
            }
            else
            {
                SetState(new MemoriaTopState());
            }
		}

        /// <summary>
        /// 防具画面がNEW状態の場合はリフレッシュAPIを送る
        /// </summary>
        bool HasNewMemoria()
        {
            var menu_sys = game_system.data_system.menu_system;
            const int MEMORIA_MENU = 2;
            return menu_sys.launcher_info[MEMORIA_MENU].new_badge == GameSystem.NEW_BADGE_TYPE.NEW;
        }
	}
}
