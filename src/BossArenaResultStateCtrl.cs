/*
 * Drives the boss arena result screen as a chain of nested states, each started from OnEnter as a
 * coroutine on the controller. Init, Load and Start each wait one frame and pass on. Play reports
 * the battle to the server, shows the panel with exp and point plates, waits for taps and fades
 * out. Wait then hands over to End, which despawns the screen's pooled objects and loads the next
 * scene. OnUpdate is empty in every state, so all progress happens in the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient.API.arena;


public class BossArenaResultStateCtrl : StateContextBase<BossArenaResultStateCtrl, BossArenaResultStateCtrl.BossArenaResultInitState> 
{
	public string currentState_;

	[SerializeField]
	BossArenaReslutMain boss_arena_result_main_ = null;
	public BossArenaReslutMain boss_arena_result_main { get { return boss_arena_result_main_; } }

	public void PushState( StateBase<BossArenaResultStateCtrl> type ) {
		// Called first in every OnEnter, so currentState_ follows each transition.
		currentState_ = type.GetType().ToString().Replace( "BossArenaResultStateCtrl.", string.Empty );
	}

	public class BossArenaResultEndState : StateBase<BossArenaResultStateCtrl> {
		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			yield return null;

			GameSystem game_system = GameSystem.instance;
			// Clears the menu pool and the ArenaResult pool registered by BossArenaReslutMain
			// before the scene changes.
			if( game_system.pool_system != null ){
				game_system.pool_system.DespawnAll( "Menu" );
				game_system.pool_system.DespawnAll( "ArenaResult" );
			}
			BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;

			string next_scene = string.Empty;

			// Only kCLEAR leads to Menu_Arena; kNONE, kRETIRE and kDEADPARTY all go to Menu_Lose.
			if( battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kCLEAR ){
				next_scene = "Menu_Arena";
			}else{
				next_scene = "Menu_Lose";
			}
			game_system.scene_ctrl.setScene( next_scene , false );
		}
	}

        public class BossArenaResultInitState : StateBase<BossArenaResultStateCtrl> {
		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			// Waits one frame before moving to Load; Load and Start do the same before handing on.
			yield return null;
			state_ctrl.SetState< BossArenaResultLoadState >();
		}
	}

	public class BossArenaResultLoadState : StateBase<BossArenaResultStateCtrl> {
		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			yield return null;

			state_ctrl.SetState< BossArenaResultStartState >();
		}
	}

	public class BossArenaResultPlayState : StateBase<BossArenaResultStateCtrl> {
		/// <summary>
		/// Item ids handed to PointResultCtrl.AddItem together with the earned amounts.
		/// </summary>
		const int ITEM_ID_MEDAL = 70800001;
		const int ITEM_ID_STONE = 70200001;
		const int ITEM_ID_GEM = 70100001;

		arenaBossBattleResultAPI boss_api_ = new arenaBossBattleResultAPI();
		getUserDataAPI get_user_data_API_ = new getUserDataAPI();

		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			// Ends the loading display before the result flow begins.
			GameSystem.instance.loading.end();
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			BossArenaResultCtrl boss_arena_result_ctrl = state_ctrl.boss_arena_result_main.boss_arena_result_ctrl;

			GameSystem game_system = GameSystem.instance;
			Fade fade = game_system.fade;
			bool win = false;
			// Sent to the server as 1 for kCLEAR and 0 for every other result; win follows the
			// same rule for ExpResultCtrl.
			int battle_result = 0;
			BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;
			switch( battle_data_system.battle_result.result ){
			case BattleDataSystem.BATTLE_RESULT.kNONE:
				break;
			case BattleDataSystem.BATTLE_RESULT.kCLEAR:
				battle_result = 1;
				win = true;
				break;
			case BattleDataSystem.BATTLE_RESULT.kRETIRE:
				break;
			case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
				break;
			}

			DataSystem data_system = game_system.data_system;
			ArenaSystem arena_system = data_system.arena_system;

			string session_id = data_system.user_param.session_id;
			int boss_mission_id = arena_system.boss_battle_id;

			// The result is reported before anything is shown, and the coroutine polls each frame
			// until the request reports is_end.
			boss_api_.Request( session_id , boss_mission_id, battle_result );

			while(true) {
				if( boss_api_.is_end ){
					break;
				}
				yield return null;
			}


			// Titles are chosen before the fade-in, so the panel opens with the right one.
			boss_arena_result_ctrl.init();

			// [Info] fade in
			fade.fade_in();
			while(true) {
				if( fade.is_end ) {
					break;
				}
				yield return null;
			}

			// [Info] ResultCtrl open
			boss_arena_result_ctrl.open();
			while(true) {
				if( boss_arena_result_ctrl.is_open ) {
					break;
				}
				yield return null;
			}
			BossArenaReslutMain boss_arena_result_main = state_ctrl.boss_arena_result_main;

                        // Spawned at the world origin and then reparented; assigning parent keeps
                        // the world position, so local position and scale are reset to seat the
                        // plate at its parent's origin at unit scale.
                        Transform tr = game_system.pool_system.Spawn( "ArenaResult" , boss_arena_result_main.prefab_exp_info_plate.transform , Vector3.zero , Quaternion.identity );
			tr.parent = boss_arena_result_main.exp_info_plate_parent;
			tr.localPosition = Vector3.zero;
			tr.localScale = Vector3.one;

			boss_arena_result_main.exp_info_plate = tr.GetComponent< ResultExpInfoPlate >();

			ExpResultCtrl exp_ctrl = tr.GetComponent< ExpResultCtrl >();
			// The exp plate uses the ArenaResult pool tag and receives whether the battle was won.
			exp_ctrl.Init( "ArenaResult" , win );
			exp_ctrl.open();
			exp_ctrl.play();

			BossArenaReslutMain boss_arena_result_main_ = state_ctrl.boss_arena_result_main;
			ArenaSystem arena_system_ = GameSystem.instance.data_system.arena_system;
			Transform tr_ = game_system.pool_system.Spawn( "ArenaResult" , boss_arena_result_main_.prefab_point_info_plate.transform , Vector3.zero , Quaternion.identity );
			tr_.parent = boss_arena_result_main_.point_info_plate_parent;
			tr_.localPosition = Vector3.zero;
			tr_.localScale = Vector3.one;

			boss_arena_result_main_.point_info_plate = tr_.GetComponent< ResultPointInfoPlate >();

			PointResultCtrl point_ctrl = tr_.GetComponent< PointResultCtrl >();
			point_ctrl.Init();
			point_ctrl.open();

			QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;

			// The stone amount comes from the quest result's material count, while medal and gem
			// come from ArenaSystem's add_medal and add_gem.
			int stone_num = quest_data_system.result_data.material;
			point_ctrl.AddItem( ITEM_ID_STONE , stone_num );
			point_ctrl.AddItem( ITEM_ID_MEDAL , arena_system_.add_medal );
			point_ctrl.AddItem( ITEM_ID_GEM , arena_system_.add_gem );

			point_ctrl.play();

			BossArenaReslutMain state_ctrl_boss_arena_result_main = state_ctrl.boss_arena_result_main;
			ExpResultCtrl exp_ctrl_ = state_ctrl_boss_arena_result_main.exp_info_plate.GetComponent< ExpResultCtrl >();

			// [Info] play待ち
			while(true) {
				// Until exp_ctrl_.is_play turns true, a tap is passed to the exp plate with
				// push(); because is_push is not cleared here, push() repeats every frame after
				// the first tap.
				if( exp_ctrl_.is_play ) {
					break;
				}

				if( boss_arena_result_ctrl.is_push ) {
					exp_ctrl_.push();
				}

				yield return null;
			}

			// Clearing the flag stops the tap used during the exp animation from also counting as
			// the tap that closes the screen.
			boss_arena_result_ctrl.is_push = false;
			// [Info] タップ待ち
			while(true) {
				if( boss_arena_result_ctrl.is_push ) {
					GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" ,false );
					break;
				}
				yield return null;
			}

			BossArenaReslutMain boss_arena_result_main_2 = state_ctrl.boss_arena_result_main;
			ExpResultCtrl exp_ctrl__ = boss_arena_result_main_2.exp_info_plate.GetComponent< ExpResultCtrl >();
			// Both plates close together, and the loop below waits for both to report is_close
			// before the panel itself closes.
			exp_ctrl__.close();
			PointResultCtrl point_ctrl_ = boss_arena_result_main_2.point_info_plate.GetComponent< PointResultCtrl >();
			point_ctrl_.close();

			// [Info] close待ち
			while(true) {
				if( exp_ctrl__.is_close && point_ctrl_.is_close ) {
					break;
				}
				yield return null;
			}

			// [Info] close
			boss_arena_result_ctrl.close();
			// [Info] close 待ち
			while(true) {
				if( boss_arena_result_ctrl.is_close ) {
					break;
				}
				yield return null;
			}

			// [Info] fade out
			fade.fade_out( Color.black );
			// The screen is fully black before user data is refreshed and the state moves on.
			while(true) {
				if( fade.is_end ) {
					break;
				}
				yield return null;
			}

			// Refreshes user data after the boss result has been reported, again polling until
			// is_end.
			get_user_data_API_.Request();

			while(true) {
				if( get_user_data_API_.is_end ){
					break;
				}
				yield return null;
			}

			yield return null;
			state_ctrl.SetState< BossArenaResultWaitState >();
		}
	}

        public class BossArenaResultStartState : StateBase<BossArenaResultStateCtrl> {
		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			yield return null;
			state_ctrl.SetState< BossArenaResultPlayState >();
		}
	}

	public class BossArenaResultWaitState : StateBase<BossArenaResultStateCtrl> {
		public override void OnEnter( BossArenaResultStateCtrl state_ctrl ) {
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine( state_ctrl ) );
		}

		public override void OnUpdate( BossArenaResultStateCtrl state_ctrl ) {
		}

		IEnumerator stateCoroutine( BossArenaResultStateCtrl state_ctrl ) {
			// Waits one frame after Play before handing over to End.
			yield return null;
			state_ctrl.SetState< BossArenaResultEndState >();
		}
	}
}
