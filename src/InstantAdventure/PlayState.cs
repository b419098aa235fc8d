/*
 * Playing state. On entry it starts playback and a coroutine that polls is_end each frame. When
 * that is true, it moves to CleanupState with the same controller.
 */
using UnityEngine;
using System.Collections;

namespace InstantAdventure {
	public class PlayState : InstantAdventureStateCtrl.StateBase {
		private IAdventureControll adv_ctrl_ = null;
		
		public PlayState(IAdventureControll adv_ctrl) {
			adv_ctrl_ = adv_ctrl;
		}

		public override void OnEnter(InstantAdventureStateCtrl context) {
			adv_ctrl_.play(0);

			game_system.coroutine_manager.Run(this.WaitForEnd());
		}
		
		private IEnumerator WaitForEnd() {
			while(!adv_ctrl_.is_end) {
				yield return null;
			}
			
			SetState(new CleanupState(adv_ctrl_));
		}
	}
}
