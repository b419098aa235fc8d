/*
 * Teardown state. On entry it runs a coroutine that closes the message window, then the figures,
 * then the background. It waits for each one to finish before starting the next, then returns to
 * IdlingState.
 */
using UnityEngine;
using System.Collections;

namespace InstantAdventure {
	public class CleanupState : InstantAdventureStateCtrl.StateBase {
		private IAdventureControll adv_ctrl_ = null;
		
		public CleanupState(IAdventureControll adv_ctrl) {
			adv_ctrl_ = adv_ctrl;
		}

		public override void OnEnter(InstantAdventureStateCtrl context) {
			game_system.coroutine_manager.Run(this.CleanupCoroutine());
		}
		
		private IEnumerator CleanupCoroutine() {
			// メッセージを消す
			adv_ctrl_.message_ctrl.close(0);
			while(!adv_ctrl_.message_ctrl.message_obj.is_end) {
				yield return null;
			}
			// The message side needs two waits: first the window object's is_end after close, then
			// the controller's is_end after end.
			adv_ctrl_.message_ctrl.end(0);
			while(!adv_ctrl_.message_ctrl.is_end) {
				yield return null;
			}
			
			// 立ち絵を消す
			adv_ctrl_.figure_ctrl.end();
			while (!adv_ctrl_.figure_ctrl.is_end) {
				yield return null;
			}
			
			// 背景を消す
			adv_ctrl_.bg_ctrl.end();
			while (!adv_ctrl_.bg_ctrl.is_end) {
				yield return null;
			}

			SetState(new IdlingState());
		}
	}
}
