/*
 * Holds a loaded adventure until PlayLoadedAdv calls GoPlayState, which switches to PlayState.
 */
using UnityEngine;

namespace InstantAdventure {
	public class ReadyToPlayState : InstantAdventureStateCtrl.StateBase {
		private IAdventureControll adv_ctrl_ = null;
		
		public ReadyToPlayState(IAdventureControll adv_ctrl) {
			adv_ctrl_ = adv_ctrl;
		}
		
		public void GoPlayState() {
			SetState(new PlayState(adv_ctrl_));
		}
	}
}
