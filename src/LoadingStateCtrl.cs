/*
 * Runs the loading sequence as a chain of states, with each state starting a coroutine on the
 * controller in OnEnter. Init stops the member animation and tips and waits for both; Load waits
 * for loadData to finish; Main runs the loading and waits for its end; End starts the Opening
 * scene. LoadingInitState is the initial state passed to the base class. Each state records its
 * type name in currentState_ before its coroutine starts, and every OnUpdate is empty, so all work
 * happens in the coroutines.
 */
using UnityEngine;
using System.Collections;

public class LoadingStateCtrl : StateContextBase<LoadingStateCtrl, LoadingStateCtrl.LoadingInitState> {

	[SerializeField]
	private LoadingMain loading_main_;
	public LoadingMain loading_main { get { return loading_main_; } }

	public string currentState_;
	
	/***************************************
	* PushState
	* ステートを記録しておく
	***************************************/
	public void PushState(StateBase<LoadingStateCtrl> type) {
		currentState_ = type.GetType().ToString().Replace("LoadingStateCtrl.", string.Empty);
	}

	/***************************************
	* ローディング終了ステート
	***************************************/
	public class LoadingEndState : StateBase<LoadingStateCtrl> {
		
		private GameSystem game_system_;		
		
		public override void OnEnter(LoadingStateCtrl state_ctrl) {

			// Cached here for the coroutine, which keeps running after OnEnter returns.
			game_system_ = GameSystem.instance;

			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoadingStateCtrl state_ctrl) {
		}

		private IEnumerator stateCoroutine(LoadingStateCtrl state_ctrl) {

			// Waits one frame before starting the scene change.
			yield return null;

			// オープニングへ最初のシーン遷移を開始
			game_system_.scene_ctrl.setScene("Opening");

			yield return null;
		}

	}

	/***************************************
	* ローディング初期化ステート
	***************************************/
	public class LoadingInitState : StateBase<LoadingStateCtrl> {
		public override void OnEnter(LoadingStateCtrl state_ctrl) {
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoadingStateCtrl state_ctrl) {
		}

		private IEnumerator stateCoroutine(LoadingStateCtrl state_ctrl) {

			GameSystem game_system = GameSystem.instance;

			/**********
			* アニメーション終了
			**********/
			LoadingMemberCtrl loading_member_ctrl = game_system.loading_member_ctrl;
			// Only when the member animation is playing: a stop is requested through is_stop, and
			// the coroutine waits for is_end.
			if(loading_member_ctrl.is_play) {
				loading_member_ctrl.is_stop = true;
				while(true) {
					if(loading_member_ctrl.is_end) break;
					yield return null;
				}
			}

			/**********
			* TIPS終了
			**********/
			LoadingTipsCtrl loading_tips_ctrl = game_system.loading_tips_ctrl;
			// Tips are stopped by a call, then waited on until is_play turns false.
			if(loading_tips_ctrl.is_play) {
				loading_tips_ctrl.stop();
				while(true) {
					if(loading_tips_ctrl.is_play == false) break;
					yield return null;
				}
			}	
			
			yield return null;
			
			// Moves on only after both waits, so loading data never starts while the animation or
			// tips are still running.
			state_ctrl.SetState<LoadingStateCtrl.LoadingLoadState>();
		}

	}

	/***************************************
	* ローディングロードステート
	***************************************/
	public class LoadingLoadState : StateBase<LoadingStateCtrl> {
		public override void OnEnter(LoadingStateCtrl state_ctrl) {
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoadingStateCtrl state_ctrl) {
		}

		private IEnumerator stateCoroutine(LoadingStateCtrl state_ctrl) {

			LoadingMemberCtrl loading_member_ctrl = GameSystem.instance.loading_member_ctrl;

			// データ読込開始
			loading_member_ctrl.loadData();
			while(true) {
				// Waits until loadData reports is_load, then one more frame before switching to
				// the main state.
				if(loading_member_ctrl.is_load) break;
				yield return null;
			}

			yield return null;

			state_ctrl.SetState<LoadingStateCtrl.LoadingMainState>();
		}

	}

	/***************************************
	* ローディングメインステート
	***************************************/
	public class LoadingMainState : StateBase<LoadingStateCtrl> {
		public override void OnEnter(LoadingStateCtrl state_ctrl) {
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoadingStateCtrl state_ctrl) {
		}

		private IEnumerator stateCoroutine(LoadingStateCtrl state_ctrl) {
		
			LoadingMemberCtrl loading_member_ctrl = GameSystem.instance.loading_member_ctrl;

			// ローディング開始
			loading_member_ctrl.loading();
			while(true) {
				// Main ends on is_end, the same flag Init waits on after stopping; End follows
				// without an extra frame.
				if(loading_member_ctrl.is_end) break;
				yield return null;
			}
				
			state_ctrl.SetState<LoadingStateCtrl.LoadingEndState> ();
		}

	}

}
