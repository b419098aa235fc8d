/*
 * Drives the top screen of the memoria menu. On entry it resets the menu flags, shows the tab bar
 * and figure, hides the window and info button, clears the selected memoria and releases the
 * models. Buttons and the back key are enabled at once, unless the previous state was the init or
 * refresh state. In that case a coroutine first stops the loading tips, waits for them to finish,
 * then enables input and notifies the tutorial. Each frame, OnUpdate leaves for Home when is_back
 * is set, or follows the tapped tab to a selection state or another scene.
 */
using UnityEngine;
using System.Collections;

namespace MenuMemoria
{

    public class MemoriaTopState : MemoriaStateBase
	{
		public override void OnEnter(MemoriaStateCtrl context)
		{
			context.memoria_main.SetNameBoardText(0);
			context.memoria_main.is_back = false;
			context.memoria_main.is_open_select_window = false;
			context.memoria_main.tab_manager.button_tap = false;
			context.memoria_main.tab_manager.SetTabActive(true);
			context.memoria_main.tab_manager.SetWindowActive(false);
			context.memoria_main.tab_manager.SetInfoButtonActive(false);
			context.memoria_main.SetFigureActive(true);
			context.memoria_main.memoria_param = null;
			context.model_initializer.Release();

			// メモリア以外からのコール時はフェード開けと同時にボタンを押せるようにしておく
			if (!is_from_home)
			{
				button_system.state = ButtonState.Normal;
				button_system.back_key.enabled = true;
				// The handler pushed here or in OpenFade is popped in OnExit.
				button_system.back_key.Push(OnBackKey);
			} else {
				context.StartCoroutine (OpenFade());
			}
		}

		public IEnumerator OpenFade() {
			var loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;
			if (loading_tips_ctrl.is_play) {
				loading_tips_ctrl.stop ();
			}


			// Waits frame by frame until stop takes effect, so input is enabled only after the
			// tips are gone.
			while (loading_tips_ctrl.is_play) {
				yield return null;
			}
				
			button_system.state = ButtonState.Normal;
			button_system.back_key.enabled = true;
			button_system.back_key.Push(OnBackKey);

			GameSystem.instance.tutorial_system.Call_OnCommunicationEnded ("MEMORIA_TOP_READY");
		}



		private bool is_from_home
		{
			// Entry from either of these states comes with loading tips possibly playing, so input
			// is deferred to OpenFade.
			get { return owner.PreviousStateIs<MemoriaInitState>() || owner.PreviousStateIs<MemoriaRefreshNewConnectState>(); }
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			button_system.back_key.Pop();
			button_system.back_key.enabled = false;
		}

		private void OnBackKey()
		{
			SetState(new MemoriaEndState("Home"));
		}

		public override void OnUpdate(MemoriaStateCtrl context)
		{
			if (context.memoria_main.is_back)
			{
				SetState(new MemoriaEndState("Home"));
				return;
			}

			if (context.memoria_main.tab_manager.button_tap)
			{
				// The four in-menu tabs hide the tab bar and figure and set name board text 1 to 4
				// before switching; the scene tabs skip this because the end state leaves the
				// menu.
				TabType type = context.memoria_main.tab_manager.tab_type;

				switch (type)
				{
					case TabType.kTraining:
						context.memoria_main.tab_manager.SetTabActive(false);
						context.memoria_main.SetFigureActive(false);
						context.memoria_main.SetNameBoardText(1);
						SetState(new SelectPowerupEquipState());
						break;
					case TabType.kSkill:
						context.memoria_main.tab_manager.SetTabActive(false);
						context.memoria_main.SetFigureActive(false);
						context.memoria_main.SetNameBoardText(2);
						SetState(new SelectRaiseRackEquipState());
						break;
					case TabType.kArousal:
						context.memoria_main.tab_manager.SetTabActive(false);
						context.memoria_main.SetFigureActive(false);
						context.memoria_main.SetNameBoardText(3);
						SetState(new SelectAwakeEquipState());
						break;
					case TabType.kDismantle:
						context.memoria_main.tab_manager.SetTabActive(false);
						context.memoria_main.SetFigureActive(false);
						context.memoria_main.SetNameBoardText(4);
						SetState(new SelectSellEquipState(false));
						break;
					case TabType.kSynthesisScene:
						SetState(new MemoriaEndState("Menu_Synthesis"));
						break;
                    case TabType.kPieceScene:
                        SetState(new MemoriaEndState("Menu_Piece"));
						break;
					case TabType.kPartyScene:
						var ds = game_system.data_system;
						// Sets set_preset_ before leaving for the party scene; the other scene
						// tabs set nothing.
						ds.menu_system.set_preset_ = true;
						SetState(new MemoriaEndState("Menu_Party"));
						break;
				}
			}

		}
	}

}
