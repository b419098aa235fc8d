/*
 * Shows the dismantle confirmation popup for the selected equipment and routes its answer. Index 0
 * returns to the sell selection; any other index starts the dismantle request with the same list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaDismantleState : MemoriaStateBase
	{
		private List<UserEquipParam> dismantle_target_ = null;

		public MemoriaDismantleState(List<UserEquipParam> param)
		{
			dismantle_target_ = param;
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			context.memoria_main.SetDismantlePopup(true);
			context.memoria_main.dismantle_popup.call_back_ = CallBack;
			context.memoria_main.dismantle_popup.SetDismantleWindow(dismantle_target_);
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			// The popup is hidden on every exit, whichever answer was chosen.
			context.memoria_main.SetDismantlePopup(false);
		}

		private void CallBack(int index)
		{
			if (index == 0)
				SetState(new SelectSellEquipState(false));
			else
				SetState(new MemoriaDismantleConnectState(dismantle_target_));
		}
	}
}
