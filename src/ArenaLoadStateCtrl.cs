/*
 * Drives the arena loading scene as a chain of states. Each state records its own name, then runs
 * a coroutine on the controller that waits at least one frame before calling SetState for the next
 * state. The chain runs Init, Load, Start, Play, Wait and End. Only Load does real work: it starts
 * the loading tips display and holds until the display reports playing. End then switches the game
 * to the "Quest" scene. Every step is a coroutine started from OnEnter, so OnUpdate stays empty
 * and all progress stops if the controller's GameObject is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///<summary>
///ArenaLoad用のStateManagerクラス
///</summary>
public class ArenaLoadStateCtrl : StateContextBase<ArenaLoadStateCtrl, ArenaLoadStateCtrl.ArenaLoadInitState>
{
	#region ステート

	#region 通常系
	///<summary>
	///最後に実行したステートの名前を入れておく
	///</summary>
	public string currentState_;

	///<summary>
	///終了時に（）
	///</summary>
	public class ArenaLoadEndState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Waits one frame after entering, then leaves for the "Quest" scene through the shared
		/// scene controller.
		/// </summary>
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			yield return null;
			GameSystem game_system = GameSystem.instance;
			game_system.scene_ctrl.setScene("Quest", false);
		}
	}
	///<summary>
	///終始に初期化処理などがうまくかけないのでこれを作る
	///</summary>
	public class ArenaLoadInitState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}
		
		/// <summary>
		/// Because of the one-frame wait, the load state is set from this coroutine on a later
		/// frame rather than from inside OnEnter.
		/// </summary>
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			yield return null;
			
			state_ctrl.SetState<ArenaLoadStateCtrl.ArenaLoadLoadState>();
			
		}
	}
	public class ArenaLoadLoadState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			GameSystem game_system = GameSystem.instance;
			DataSystem data_system = game_system.data_system;

			List<string> tag_name_list = new List<string>();
			tag_name_list.Clear();
			// Builds one tag per party member from the model ID padded to three digits, so ID 7
			// becomes "007". The list is rebuilt from empty on every entry.
			foreach (BattleParam.CharacterParam param in data_system.battle_data_system.battle_party.param_list)
			{
				tag_name_list.Add(param.CharacterModelID.ToString("D3"));
			}

			LoadingTipsCtrl loading_tips_ctrl = game_system.loading_tips_ctrl;

			// Starts the tips display over black. The other arguments are handed straight to
			// LoadingTipsCtrl.play.
			loading_tips_ctrl.play(Color.black, 11000, false);
			// Polls each frame until the tips report is_play, so the next state never begins
			// before the display is running. If is_play never turns true, this coroutine stays
			// here.
			while (true)
			{
				if (loading_tips_ctrl.is_play)
				{
					break;
				}
				yield return null;
			}

			// Waits one extra frame after the tips start before advancing to the Start state.
			yield return null;

			state_ctrl.SetState<ArenaLoadStateCtrl.ArenaLoadStartState>();

		}
	}
	public class ArenaLoadPlayState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			//何もしない
			yield return null;
			
			state_ctrl.SetState<ArenaLoadStateCtrl.ArenaLoadWaitState>();
			
		}
	}
	public class ArenaLoadStartState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			yield return null;
			
			state_ctrl.SetState<ArenaLoadStateCtrl.ArenaLoadPlayState>();
		}
	}
	public class ArenaLoadWaitState : StateBase<ArenaLoadStateCtrl>
	{
		public override void OnEnter(ArenaLoadStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaLoadStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaLoadStateCtrl state_ctrl)
		{
			//試験的に
			yield return null;
			
			state_ctrl.SetState<ArenaLoadStateCtrl.ArenaLoadEndState>();
		}
	}
	#endregion
	#endregion

	#region プロパティ
	#endregion

	#region メンバ変数
	[SerializeField]
	private ArenaLoadMain arena_load_main_;
	#endregion

	#region C#プロパティ
	public ArenaLoadMain arena_load_main{ get { return arena_load_main_; }}
	#endregion
	#region 汎用

	#region 関数
	/// <summary>
	/// Stores the runtime type name of the entered state in currentState_, with every occurrence of
	/// "ArenaLoadStateCtrl." removed. Each state's OnEnter calls this first, so the field names the
	/// most recently entered state.
	/// </summary>
	public void PushState(StateBase<ArenaLoadStateCtrl> type){currentState_ = type.GetType().ToString().Replace("ArenaLoadStateCtrl.", string.Empty);}//stateの文字の先頭にあるArenaLoadStateCtrlの文字を消す
	#endregion
	#endregion

}
