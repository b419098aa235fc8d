/*
 * Runs the arena result screen as a chain of states (Init, Load, Start, Play, Wait, End), each
 * recording its name and moving on from a coroutine on this controller. Load shows the background.
 * Play reports the battle to the server, fades in, opens the result frame, spawns the exp, point
 * and score plates, waits for two presses, closes everything, fades out and refreshes user data.
 * End despawns the pooled objects and chooses the next scene from the battle result. Every wait
 * polls a flag once per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient.API.arena;

///<summary>
///ArenaResult用のStateManagerクラス
///</summary>
public class ArenaResultStateCtrl : StateContextBase<ArenaResultStateCtrl, ArenaResultStateCtrl.ArenaResultInitState>
{
	#region ステート
	///<summary>
	///最後に実行したステートの名前を入れておく
	///</summary>
	public string currentState_;

	///<summary>
	///終了時に（）
	///</summary>
	public class ArenaResultEndState : StateBase<ArenaResultStateCtrl>
	{
		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		/// <summary>
		/// After one frame, clears the "Menu" and "ArenaResult" pools when a pool system exists. It
		/// then goes to "Menu_Arena" after kCLEAR and to "Menu_Lose" for every other result.
		/// </summary>
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{
			yield return null;

			GameSystem game_system = GameSystem.instance;

			//Poolを破棄
			if(game_system.pool_system != null)
			{
				game_system.pool_system.DespawnAll("Menu");
				game_system.pool_system.DespawnAll("ArenaResult");
			}

			BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
			
			string next_scene = string.Empty;
			if(battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kCLEAR)
			{
				next_scene = "Menu_Arena";
			}
			else
			{
				next_scene = "Menu_Lose";
			}
			
			game_system.scene_ctrl.setScene(next_scene,false);
		}
	}
	///<summary>
	///終始に初期化処理などがうまくかけないのでこれを作る
	///</summary>
	public class ArenaResultInitState : StateBase<ArenaResultStateCtrl>
	{
		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{
			yield return null;
			
			state_ctrl.SetState<ArenaResultStateCtrl.ArenaResultLoadState>();
			
		}
	}
	public class ArenaResultLoadState : StateBase<ArenaResultStateCtrl>
	{
		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{
			// The background plate is switched on before the one-frame wait, ahead of the fade-in
			// in the play state.
			state_ctrl.arena_result_main.bg_plate.gameObject.SetActive ( true );

			yield return null;

			state_ctrl.SetState<ArenaResultStateCtrl.ArenaResultStartState>();
		}
	}
	public class ArenaResultPlayState : StateBase<ArenaResultStateCtrl>
	{
		private arenaResultAPI arena_api_ = new arenaResultAPI ();
		private defenseArenaResultAPI defense_api_ = new defenseArenaResultAPI ();
		private getUserDataAPI get_user_data_API_ = new getUserDataAPI ();

		private const int ITEM_ID_MEDAL = 70800001;
		private const int ITEM_ID_STONE = 70200001;

		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			GameSystem game_system = GameSystem.instance;
			// Ends the loading display on entry, before the result requests start.
			game_system.loading.end ();
			
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{

			#region 素材初期化
			ArenaResultCtrl arena_result_ctrl = state_ctrl.arena_result_main.arena_result_ctrl;

			GameSystem game_system = GameSystem.instance;

			Fade fade = game_system.fade;

			bool win = false;

			int battle_result = 0;

			#region クリア判定取得
		    BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
			// battle_result is sent to the server as 1 only for kCLEAR, which also sets win.
			// kNONE, kRETIRE, kDEADPARTY and any unlisted value leave it at 0.
			switch(battle_data_system.battle_result.result)
			{
			case BattleDataSystem.BATTLE_RESULT.kNONE:
			{
				battle_result = 0;
			}
			break;
			case BattleDataSystem.BATTLE_RESULT.kCLEAR:
			{
				battle_result = 1;
				win = true;
			}
			break;
			case BattleDataSystem.BATTLE_RESULT.kRETIRE:
			{
				battle_result = 0;
			}
			break;
			case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
			{
				battle_result = 0;
			}
			break;
			}
			#endregion

			#region 各APIリクエスト

			DataSystem data_system = game_system.data_system;
			
			//アリーナか復讐戦かで呼ぶAPIを分ける

			ArenaSystem arena_system = data_system.arena_system;


			// An ordinary arena fight reports against the opponent's user ID; a revenge fight
			// reports against the defense record ID instead.
			if(data_system.arena_system.revenge == false)
			{
				//アリーナ試験処理
				string session_id = data_system.user_param.session_id;

				int opponent_user_id = arena_system.battle_Player_id;//BattlePlayerIDを取得して入れる
				
				// The answer's scores are what the result's pvp plate shows.
				arena_api_.success_handler = (arenaResultResponse res) => { arena_system.arena_pvp_response = res; };
				//			APIクラスを初期化して結果だけ送る
				arena_api_.Request (session_id, opponent_user_id, battle_result);

				// Waits until the request reports is_end. The score plate spawned later reads
				// arena_pvp_response when it is filled, so that plate has to be spawned after this
				// point.
				while(true)
				{
					if(arena_api_.is_end)
					{
						break;
					}
					yield return null;
				}

			}
			else
			{
				string session_id = data_system.user_param.session_id;

				int defense_recoad_id = (int)arena_system.defense_record_id;

				//			APIクラスを初期化して結果だけ送る
				defense_api_.Request (session_id, defense_recoad_id, battle_result);

				// Uses the same polling wait for the revenge request.
				while(true)
				{
					if(defense_api_.is_end)
					{
						break;
					}
					yield return null;
				}

			}

			#endregion

			// Sets the win or lose title before the fade-in reveals the frame.
			arena_result_ctrl.init();


			UnityEngine.Color fade_color = Color.white;

			// The fade-in starts from white, or from black after a retire.
			if(battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kRETIRE)
			{
				fade_color = Color.black;
			}
			fade.fade_in(fade_color,0);
			while(true)
			{
				if(fade.is_end)
				{
					break;
				}
				yield return null;
			}

			arena_result_ctrl.open();
			while(true)
			{
				if(arena_result_ctrl.is_open)
				{
					break;
				}
				yield return null;
			}

			#endregion

			#region Expプレート初期化
			ArenaReslutMain arena_result_main = state_ctrl.arena_result_main;

			Transform exp_tr = game_system.pool_system.Spawn ("ArenaResult", arena_result_main.prefab_exp_info_plate.transform, Vector3.zero, Quaternion.identity, null);
			// Setting parent keeps the world position, so local position and scale are reset to
			// place the plate at its parent's origin at unit size. The point and score plates
			// repeat this.
			exp_tr.parent = arena_result_main.exp_info_plate_parent;
			exp_tr.localPosition = Vector3.zero;
			exp_tr.localScale = Vector3.one;
			
			arena_result_main.exp_info_plate = exp_tr.GetComponent<ResultExpInfoPlate> ();
			
			ExpResultCtrl exp_ctrl = exp_tr.GetComponent<ExpResultCtrl> ();

			// Init gets the pool tag and the win flag from the result switch above. open and play
			// are then started without waiting for each other.
			exp_ctrl.Init("ArenaResult",win);
			exp_ctrl.open ();

			exp_ctrl.play();
			#endregion

			#region Pointプレート初期化

			ArenaReslutMain result_main = state_ctrl.arena_result_main;

				ArenaSystem arena_system2 = GameSystem.instance.data_system.arena_system;

			Transform point_tr = game_system.pool_system.Spawn ("ArenaResult", result_main.prefab_point_info_plate.transform, Vector3.zero, Quaternion.identity, null);
			point_tr.parent = result_main.point_info_plate_parent;
			point_tr.localPosition = Vector3.zero;
			point_tr.localScale = Vector3.one;
			
			result_main.point_info_plate = point_tr.GetComponent<ResultPointInfoPlate> ();
			
			PointResultCtrl point_ctrl = point_tr.GetComponent<PointResultCtrl> ();

			point_ctrl.Init ();
			point_ctrl.open ();

			QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
			// Stones come from the quest result's material count, and medals from the arena
			// system's add_medal.
			int stone_num = quest_data_system.result_data.material;
			point_ctrl.AddItem (ITEM_ID_STONE,stone_num);
			point_ctrl.AddItem (ITEM_ID_MEDAL,arena_system2.add_medal);
			point_ctrl.play();
			#endregion

			#region ArenaSocorプレート初期化
		ArenaReslutMain arena_result_main_socor = state_ctrl.arena_result_main;

		Transform socor_tr = game_system.pool_system.Spawn ("ArenaResult", arena_result_main_socor.prefab_pvp_info_plate.transform, Vector3.zero, Quaternion.identity, null);
		socor_tr.parent = arena_result_main_socor.pvp_info_plate_parent;
		socor_tr.localPosition = Vector3.zero;
		socor_tr.localScale = Vector3.one;
		
		arena_result_main_socor.pvp_info_plate = socor_tr.GetComponent<ArenaResultPvpInfoPlate> ();
		
		ArenaResultPvpInfoCtrl socor_ctrl = socor_tr.GetComponent<ArenaResultPvpInfoCtrl> ();

		// Init hides the plate and rewinds its animation, so open replays the transition from the
		// start.
		socor_ctrl.Init ();
		socor_ctrl.open ();
		socor_ctrl.play();
			#endregion


			// While the exp plate is still playing, each frame with is_push set forwards a push to
			// it. is_push is not cleared inside the loop, so one press keeps pushing every frame
			// until is_play turns true.
			while(true)
			{
				if(exp_ctrl.is_play)
				{
					break;
				}
				if(arena_result_ctrl.is_push)
				{
					exp_ctrl.push();
				}
				yield return null;
			}
			// Clears the press used during the exp animation, so the next loop needs a fresh one.
			arena_result_ctrl.is_push = false;

			// The second press plays a sound effect and starts the closing sequence.
			while(true)
			{
				if(arena_result_ctrl.is_push)
				{
					GameSystem.instance.sound_ctrl.PlaySE("se_co_0001",false);
					break;
				}
				yield return null;
			}
			

			ArenaReslutMain main = state_ctrl.arena_result_main;

			ExpResultCtrl exp_ctrl2 = main.exp_info_plate.GetComponent<ExpResultCtrl> ();
			exp_ctrl2.close ();

			PointResultCtrl point_ctrl2 = main.point_info_plate.GetComponent<PointResultCtrl> ();
			point_ctrl2.close ();

			ArenaResultPvpInfoCtrl socor_ctrl2 = main.pvp_info_plate.GetComponent<ArenaResultPvpInfoCtrl> ();
			socor_ctrl2.close ();
	
			// Waits until all three plates have finished closing before the frame closes.
			while(true)
			{
				if(exp_ctrl2.is_close && point_ctrl2.is_close && socor_ctrl2.is_close)
				{
					break;
				}
				yield return null;
			}
			arena_result_ctrl.close();
			while(true)
			{
				if(arena_result_ctrl.is_close)
				{
					break;
				}
				yield return null;
			}



			// Fades to black and waits for the fade to end before requesting user data.
			fade.fade_out(Color.black,0);
			while(true)
			{
				if(fade.is_end)
				{
					break;
				}
				yield return null;
			}


			//アリーナなので、アリーナ履歴のために、user_dataを取り直す

			get_user_data_API_.Request();

			// Waits for the user data request to end, then one more frame, before moving to the
			// Wait state.
			while(true)
			{
				if(get_user_data_API_.is_end == true)
				{
					break;
				}
				yield return null;
			}


			yield return null;
			state_ctrl.SetState<ArenaResultStateCtrl.ArenaResultWaitState> ();

		}
	}
	public class ArenaResultStartState : StateBase<ArenaResultStateCtrl>
	{
		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{
			yield return null;

			state_ctrl.SetState<ArenaResultStateCtrl.ArenaResultPlayState>();
		}
	}
	public class ArenaResultWaitState : StateBase<ArenaResultStateCtrl>
	{
		public override void OnEnter(ArenaResultStateCtrl state_ctrl)
		{
			state_ctrl.PushState(this);
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(ArenaResultStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(ArenaResultStateCtrl state_ctrl)
		{
			//試験的に

			yield return null;

			
			// Waits one frame, then moves straight to the End state.
			state_ctrl.SetState<ArenaResultStateCtrl.ArenaResultEndState> ();
		}
	}
	#endregion

	#region プロパティ
	#endregion

	#region メンバ変数
	
	[SerializeField]
	private ArenaReslutMain arena_result_main_;
	#endregion

	#region C#プロパティ
	public ArenaReslutMain arena_result_main{ get { return arena_result_main_; }}
	#endregion
	#region 汎用

	#region 関数
	/// <summary>
	/// Stores the entered state's runtime type name with every "ArenaResultStateCtrl." removed.
	/// Each state's OnEnter calls this first.
	/// </summary>
	public void PushState(StateBase<ArenaResultStateCtrl> type){currentState_ = type.GetType().ToString().Replace("ArenaResultStateCtrl.", string.Empty);}//stateの文字の先頭にあるArenaResultStateCtrlの文字を消す
	#endregion
	#endregion
}
