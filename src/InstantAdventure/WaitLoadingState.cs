/*
 * Waits frame by frame until the controller reports is_load. Then it enters PlayState if auto_play
 * is set, and ReadyToPlayState otherwise.
 */
using UnityEngine;
using System.Collections;

namespace InstantAdventure {
	public class WaitLoadingState : InstantAdventureStateCtrl.StateBase {
		public WaitLoadingState(IAdventureControll adv_ctrl, bool auto_play) {
			// The wait starts in the constructor, before the state is entered.
			game_system.coroutine_manager.Run(this.WaitLoadCoroutine(adv_ctrl, auto_play));
		}
		
		private IEnumerator WaitLoadCoroutine(IAdventureControll adv_ctrl, bool auto_play) {
			while(!adv_ctrl.is_load) {
				yield return null;
			}
			
			if(auto_play) {
				SetState(new PlayState(adv_ctrl));
			} else {
				SetState(new ReadyToPlayState(adv_ctrl));
			}
		}
	}
}
