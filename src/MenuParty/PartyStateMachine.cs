/*
 * Drives the party menu through two states. The init state waits one frame and then spawns a menu
 * API prefab, and the main state spawns the party select window. Outside code reports progress by
 * calling NextCallback with a message string. The controller forwards that message to whichever
 * state is current, and only "Success" in the init state moves on to the main state.
 */
using UnityEngine;
using System.Collections;

namespace MenuParty
{
	public class PartyStateCtrl : ArgumentalStateContextBase<PartyStateCtrl>
	{
		[Header("Refer in scene.")]
        public MenuUIManager ui_manager;
        public MenuPrefabManager prefab_manager;

		protected override ArgumentalStateContextBase<PartyStateCtrl>.StateBase CreateFirstState()
		{
			return new PartyInitState();
		}

		public void NextCallback(string msg)
		{
			// Any current state that is not a PartyStateBase gets no call, so the message is
			// dropped.
			var state = current_state as PartyStateBase;
			if(state != null)
			{
				state.NextState(msg);
			}
		}
	}

	public class PartyStateBase : ArgumentalStateContextBase<PartyStateCtrl>.StateBase
	{
		public virtual void NextState(string msg){}
	}


	public class PartyInitState : PartyStateBase
	{
		public override void OnEnter( PartyStateCtrl context )
		{
			game_system.coroutine_manager.Run(WaitPrefabManagerInitialized());
		}

		private IEnumerator WaitPrefabManagerInitialized()
		{
			// Yields one frame, so the prefab is created on the next frame rather than inside
			// OnEnter.
			yield return null;
			CreateAPIPrefab();
		}

		private void CreateAPIPrefab()
		{
			owner.ui_manager.CreatePrefab("Prefabs/Menu/Common/API/MenuGetPartyAPI", "MenuGetPartyAPI", 5);
			owner.prefab_manager.SetPosition("MenuGetPartyAPI", 0f, 0f, 0f);
		}

		public override void NextState(string msg)
		{
			// Any other message leaves the init state in place.
			if(msg == "Success")
			{
				SetState(new PartyMainState());
			}
		}
	}
	
	public class PartyMainState : PartyStateBase
	{
		public override void OnEnter( PartyStateCtrl context )
		{
            context.ui_manager.CreatePrefab("Prefabs/Menu/Party/MenuPartySelectWindow", "PartySelectWindow", 5);
            context.prefab_manager.SetPosition("PartySelectWindow", 0f, 0f, 0f);
		}
	}
}
