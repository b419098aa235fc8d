//
//
//
using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// ClearCacheInitState is passed as the second type argument. The shown states chain Init, Load,
/// Main and End, each switching to the next from a coroutine started in OnEnter.
/// </summary>
public class ClearCacheStateCtrl : StateContextBase<ClearCacheStateCtrl, ClearCacheStateCtrl.ClearCacheInitState> {
	public string		currentState_;

  [SerializeField]
  private ClearCacheMain clear_cache_main_;
  public ClearCacheMain clear_cache_main{
    get{return clear_cache_main_;}
  }

	// -----------------------------------------------
	//
	public void PushState(StateBase<ClearCacheStateCtrl> type){
		// Records the current state's type name in currentState_, a public field shown in the
		// Inspector.
		currentState_ = type.GetType().ToString().Replace("ClearCacheStateCtrl.","");
	}

	// =========================================================================
	public class ClearCacheEndState : StateBase<ClearCacheStateCtrl> {
	  private GameSystem game_system_;

		public override void OnEnter (ClearCacheStateCtrl state_ctrl)
		{
			// GameSystem.instance is cached here for the coroutine that follows.
			this.game_system_ = GameSystem.instance;
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate (ClearCacheStateCtrl state_ctrl)
		{
		}


		private IEnumerator stateCoroutine(ClearCacheStateCtrl state_ctrl){
			// One frame passes before any work, so OnEnter returns first.
			yield return null;

			this.game_system_.now_loading.play();

      this.game_system_.button_system.state = ButtonState.All;

			// Shows the loading indicator and sets every button active before switching to the
			// Opening scene.
			this.game_system_.scene_ctrl.setScene("Opening", false);

			yield return null;
		}
	}

	// =========================================================================
	public class ClearCacheInitState : StateBase<ClearCacheStateCtrl> {

		public override void OnEnter (ClearCacheStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate (ClearCacheStateCtrl state_ctrl)
		{
		}


		private IEnumerator stateCoroutine(ClearCacheStateCtrl state_ctrl){
			// Init and Load only wait one frame and then move to the next state.
			yield return null;

			//状態の更新
			state_ctrl.SetState<ClearCacheStateCtrl.ClearCacheLoadState>();

			yield break;
		}
	}

	// =========================================================================
	public class ClearCacheLoadState : StateBase<ClearCacheStateCtrl> {

		public override void OnEnter (ClearCacheStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate (ClearCacheStateCtrl state_ctrl)
		{
		}


		private IEnumerator stateCoroutine(ClearCacheStateCtrl state_ctrl){
			yield return null;

			//状態の更新
			state_ctrl.SetState<ClearCacheStateCtrl.ClearCacheMainState>();

			yield break;
		}
	}

	// =========================================================================
	public class ClearCacheMainState : StateBase<ClearCacheStateCtrl> {

		public override void OnEnter (ClearCacheStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate (ClearCacheStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(ClearCacheStateCtrl state_ctrl){
      GameSystem game_system = GameSystem.instance;

      // After clearAll, the loop checks is_end once per frame. The state advances only once it
      // reports true.
      game_system.resources_system.clearAll();
      while(true){
				if(game_system.resources_system.is_end){
					break;
				}
				yield return null;
			}


			// One more frame passes before the switch to the end state.
			yield return null;


			//状態の更新
			state_ctrl.SetState<ClearCacheStateCtrl.ClearCacheEndState>();

			yield break;
		}
	}



}
