/*
 * Runs the speedrun result screen as a chain of states, each entered through OnEnter, which
 * records its name and starts one coroutine that ends by calling SetState for the next state. The
 * init state splits on the battle outcome: a retire or wiped party reports the retire first, and
 * both paths then spawn the result UI in the load state. The result API state sends the battle
 * statistics, and the play state runs the result animations and reward popups. The run ends in the
 * floor-end, next-floor or lose scene. Progress is shared through GameSystem's data system, mainly
 * mission_id and speedrun_system.result_type_.
 */
using UnityEngine;
using System.Collections;
using WebClient.API.dungeon;
using WebClient.API.quest;
using System.Collections.Generic;
using LitJson;
using Unit;

public class SpeedrunResultStateCtrl : StateContextBase< SpeedrunResultStateCtrl, SpeedrunResultStateCtrl.SpeedrunResultInitState >
{
	/// <summary>
	/// Entry state; it only chooses the first branch from the recorded battle outcome.
	/// </summary>
	public class SpeedrunResultInitState : StateBase<SpeedrunResultStateCtrl>
	{
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{

		}
		
		private IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			// Waits one frame before reading battle_result, so the read happens after the state
			// switch has finished.
			yield return null;
			
			GameSystem game_system = GameSystem.instance;
			BattleDataSystem battle_data_system = game_system.data_system.battle_data_system;

			bool is_retire = false;

			// kNONE and kCLEAR go straight to the load state; kRETIRE and kDEADPARTY are both
			// treated as a retire and are reported to the server before loading.
			switch ( battle_data_system.battle_result.result ) {
			case BattleDataSystem.BATTLE_RESULT.kNONE:
				break;
			case BattleDataSystem.BATTLE_RESULT.kCLEAR:
				break;
			case BattleDataSystem.BATTLE_RESULT.kRETIRE:
				is_retire = true;
				break;
			case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
				is_retire = true;
				break;
			}

			if(is_retire)
			{
				state_ctrl.SetState< SpeedrunResultRetireAPIState >();
			}
			else
			{

				state_ctrl.SetState< SpeedrunResultLoadState >();
			}
		}
	}


	/// <summary>
	/// Holds the name of the state most recently entered, written by PushState on every OnEnter.
	/// </summary>
	public string currentState_;

	[SerializeField]
	private SpeedrunResultMain speedrun_result_main_;
	public SpeedrunResultMain speedrun_result_main { get{return speedrun_result_main_;} }
	
	public void PushState( StateBase<SpeedrunResultStateCtrl> type )
	{
		// Stores the state's runtime type name with the outer class prefix removed by string
		// replacement.
		currentState_ = type.GetType ().ToString ().Replace("SpeedrunResultStateCtrl.", string.Empty );
	}

	public class SpeedrunComeBackAPIState : StateBase< SpeedrunResultStateCtrl >
	{
		/// <summary>
		/// Entered from the result API state when mission_id is 0, meaning no further mission
		/// follows; it sends the come-back request before the results play.
		/// </summary>
		private dungeonComeBackAPI dungeon_come_back_api_ = new dungeonComeBackAPI ();
		
		private SpeedrunResultStateCtrl state_ctrl_;
		
		private GameSystem game_system_;
		
		
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			game_system_ = GameSystem.instance;
			state_ctrl_ = state_ctrl;
			state_ctrl_.PushState ( this );
			state_ctrl_.StartCoroutine ( stateCoroutine () );
		}
		
		
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		
		private IEnumerator stateCoroutine ()
		{
			yield return null;

			game_system_.loading.play ();
			dungeon_come_back_api_.Request ();
			// Polls once per frame until the request reports is_end, keeping the loading indicator
			// up the whole time.
			while ( true )
			{
				if(dungeon_come_back_api_.is_end){
					break;
				}
				yield return null;
			}
			// The mission pay controller was spawned by the load state, which must have run before
			// this state.
			state_ctrl_.speedrun_result_main.mission_pay_ctrl.Init();
			game_system_.loading.end ();
			state_ctrl_.SetState< SpeedrunResultPlayState >();
		}




	}


	/// <summary>
	/// Reports a retire or wiped party, then moves on to the load state; unlike the other API
	/// states it waits through an on_end callback instead of polling.
	/// </summary>
	public class SpeedrunResultRetireAPIState : StateBase< SpeedrunResultStateCtrl >
	{
		private dungeonRetireAPI dungeon_retire_api_ = new dungeonRetireAPI ();
		
		private SpeedrunResultStateCtrl state_ctrl_;
		
		private GameSystem game_system_;

		
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			game_system_ = GameSystem.instance;
			state_ctrl_ = state_ctrl;
			state_ctrl_.PushState ( this );
			state_ctrl_.StartCoroutine ( stateCoroutine () );
		}
		
		
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		
		private IEnumerator stateCoroutine ()
		{
			yield return null;
			game_system_.loading.play ();
			// The handler is attached before Request so that the end of the request is always
			// delivered to EndApi.
			dungeon_retire_api_.on_end += () =>
			{
				EndApi();
			};
			dungeon_retire_api_.Request ();
		}

		/// <summary>
		/// Runs when the retire request ends; it hides the loading indicator and continues to the
		/// load state.
		/// </summary>
		void EndApi ()
		{
			game_system_.loading.end ();
			state_ctrl_.SetState< SpeedrunResultLoadState >();
		}
	}
	
	/// <summary>
	/// Sends the battle result and statistics to the server, or, for a Return result, skips the
	/// request and clears the run's rewards locally.
	/// </summary>
	public class SpeedrunResultAPIState : StateBase< SpeedrunResultStateCtrl >
	{
		private dungeonResultAPI dungeon_result_api_ = new dungeonResultAPI ();
		
		private SpeedrunResultStateCtrl state_ctrl_;
		
		private GameSystem game_system_;
		
		
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			game_system_ = GameSystem.instance;
			state_ctrl_ = state_ctrl;
			state_ctrl_.PushState ( this );
			state_ctrl_.StartCoroutine ( stateCoroutine () );
		}
		
		
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		
		private IEnumerator stateCoroutine ()
		{
			yield return null;

			// Any result type other than Return sends the request.
			if( GameSystem.instance.data_system.speedrun_system.result_type_ != SpeedrunResultType.Return )
			{
				DataSystem data_system = game_system_.data_system;
				
				game_system_.loading.play ();
				
				string session_id = data_system.user_param.session_id;
				// Starts as RESULT_RETIRE, so a kNONE outcome, which changes nothing in the
				// switch, is reported as a retire.
				GameDefine.MISSION_RESULT_TYPE resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
				
				BattleDataSystem battle_data_system = game_system_.data_system.battle_data_system;
				
				switch( battle_data_system.battle_result.result ){
				case BattleDataSystem.BATTLE_RESULT.kNONE:
					break;

				case BattleDataSystem.BATTLE_RESULT.kCLEAR:
					// A clear with no dead players is a perfect clear; for example,
					// total_dead_player_count 0 gives RESULT_PERFECT_CLEAR and 2 gives
					// RESULT_CLEAR.
					if( battle_data_system.battle_result.total_dead_player_count == 0 ){
						resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_PERFECT_CLEAR;
					}else{
						resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_CLEAR;
					}
					break;

				case BattleDataSystem.BATTLE_RESULT.kRETIRE:
					resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
					break;

				case BattleDataSystem.BATTLE_RESULT.kDEADPARTY:
					resultStatus = GameDefine.MISSION_RESULT_TYPE.RESULT_RETIRE;
					break;
				}

				string mission_action = string.Empty;
				
				// Gathers the battle statistics from battle_result into one object that is sent as
				// a JSON string.
				questResultAPI.MissionAction action_data = new questResultAPI.MissionAction();
				BattleDataSystem.BattleResult battle_result = game_system_.data_system.battle_data_system.battle_result;
				
				action_data.enemy_kill_List = new List<questResultAPI.BattleNumber> ();
				action_data.enemy_kill_List = battle_result.enemy_knock_down_list;
				action_data.total_damage = battle_result.total_player_attack_damage ;
				action_data.max_damage = battle_result.max_player_attack_damage ;
				action_data.total_over_kill_damage = battle_result.total_player_attack_overkill_damage ;
				action_data.total_hit = battle_result.total_player_attack_hit_count ;
				action_data.max_hit = battle_result.max_player_attack_hit_count ;
				action_data.total_kizuna_drive_count = battle_result.total_kizuna_drive_count ;
				action_data.total_chain_count = battle_result.total_chain_count ;
				
				action_data.action_turn = battle_result.total_player_turn_count;
				action_data.wait_time = battle_result.total_wait_time;
				action_data.player_dead = battle_result.total_dead_player_count;
				
				action_data.roulette_count = battle_result.total_roulette_start;
				
				action_data.roulette_power_up_stone = battle_result.total_chain_strength_stone;
				action_data.roulette_friend_point = battle_result.total_chain_friend_point;
				action_data.roulette_speedrun_point = battle_result.total_chain_speedrun_point;

				
				// LitJson serializes the public members of action_data into the mission_action
				// string passed to the request.
				mission_action = JsonMapper.ToJson ( action_data );
				
				// The result enum is sent as its integer value.
				dungeon_result_api_.Request ( session_id, mission_action, (int)resultStatus );
				
				while( true )
				{
					if( dungeon_result_api_.is_end ){
						break;
					}
					
					yield return null;
				}

				
				if( game_system_.data_system.speedrun_system.result_type_ == SpeedrunResultType.Return )
				{
					game_system_.loading.end (); 
					state_ctrl_.SetState< SpeedrunResultPlayState >();
					
				}else{
					// mission_id 0 means no next mission, so the come-back request runs before the
					// results play.
					if( game_system_.data_system.quest_data_system.mission_id == 0 )
					{
						game_system_.loading.end ();
						state_ctrl_.SetState< SpeedrunComeBackAPIState >();

					}else{
						// When another mission follows, the battle backup is marked to return to
						// the strategy scene and saved before the results play.
						game_system_.backup_system.battle_backup_system_.backup_battle_param.backup_scene_ = BACKUP_SCENE.STRATEGY;
						game_system_.backup_system.battle_backup_system_.SaveParam();

						game_system_.loading.end ();
						state_ctrl_.SetState< SpeedrunResultPlayState >();
					}
				}
			}else{

				// Return result: no request is made; mission id, run points and the result's exp,
				// rank-up and points are zeroed and the run is marked successful, so the results
				// play with nothing earned.
				DataSystem data_system = GameSystem.instance.data_system;

				data_system.quest_data_system.mission_id = 0;
				data_system.user_param.run_point = 0;
				data_system.speedrun_system.result_data.get_exp = 0;
				data_system.speedrun_system.result_data.rank_up = 0;
				data_system.speedrun_system.result_data.get_point = 0;
				data_system.speedrun_system.is_success = true;

				state_ctrl_.SetState< SpeedrunResultPlayState >();

			}
		}
		
		
		
	}

	/// <summary>
	/// Final state after a cleared floor: it refreshes user data, clears the result UI and changes
	/// scene depending on whether another mission follows.
	/// </summary>
	public class SpeedrunResultEndState : StateBase< SpeedrunResultStateCtrl >
	{
		private getUserDataAPI get_user_data_API_ = new getUserDataAPI ();

		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		private IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			// Fades to black and waits for the fade to finish before the user data request and the
			// scene change.
			Fade.instance.fade_out(Color.black, 0);
			while ( true ) {
				if ( Fade.instance.is_end ) {
					break;
				}
				yield return null;
			}

			get_user_data_API_.Request ();
			while ( true ) {
				if ( get_user_data_API_.is_end ) {
					break;
				}
				yield return null;
			}

			GameSystem game_system = GameSystem.instance;

			// A non-zero mission_id means the run continues on the next floor.
			bool is_floor_end = true;
			if( game_system.data_system.quest_data_system.mission_id != 0 ){
				is_floor_end = false;
			}

			// Returns every pooled object from the result, adventure and menu groups before the
			// scene changes.
			game_system.pool_system.DespawnAll ( "SpeedrunResult" );
			game_system.pool_system.DespawnAll ( "Adventure" );
			game_system.pool_system.DespawnAll ( "Menu" );

			if( ! is_floor_end )
			{
				// Advances the floor counter and returns to the speedrun strategy scene for the
				// next mission.
				game_system.data_system.quest_data_system.quest_floor++;
				game_system.scene_ctrl.setScene("Menu_Speedrun_Strategy", false);
			}
			else
			{
				// The run is over, so its points are banked: with run_point 30 and total_run_point
				// 100, total becomes 130 and run_point is reset to 0.
				game_system.data_system.user_param.total_run_point += game_system.data_system.user_param.run_point;
				game_system.data_system.user_param.run_point = 0;
				game_system.scene_ctrl.setScene("Menu_Speedrun_Top", false);
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Spawns the result UI from the pool under UICenter, fades the screen in, enables buttons and
	/// passes control on.
	/// </summary>
	public class SpeedrunResultLoadState : StateBase< SpeedrunResultStateCtrl >
	{
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		
		
		private IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			
			GameSystem game_system = GameSystem.instance;
			
			
			
			SpeedrunResultMain speedrun_result_main = state_ctrl.speedrun_result_main;
			
			//リザルトCtrl
			speedrun_result_main.speedrun_result_ctrl = game_system.pool_system.Spawn ( "SpeedrunResult", speedrun_result_main.prefab_speedrun_result_ctrl.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<SpeedrunResultCtrl>();
			// Reparenting after Spawn and then resetting localPosition and localScale places the
			// object at the centre anchor at unit scale, whatever transform it had in the pool.
			speedrun_result_main.speedrun_result_ctrl.transform.parent = speedrun_result_main.UICenter.transform;
			speedrun_result_main.speedrun_result_ctrl.transform.localPosition = Vector3.zero;
			speedrun_result_main.speedrun_result_ctrl.transform.localScale = Vector3.one;
			
			//リザルトADV
			speedrun_result_main.speedrun_result_adv_ctrl = game_system.pool_system.Spawn ( "SpeedrunResult", speedrun_result_main.prefab_speedrun_result_adv, Vector3.zero, Quaternion.identity, null ).GetComponent<SpeedrunResultAdvCtrl>();
			speedrun_result_main.speedrun_result_adv_ctrl.transform.parent = speedrun_result_main.UICenter.transform;
			speedrun_result_main.speedrun_result_adv_ctrl.transform.localPosition = Vector3.zero;
			speedrun_result_main.speedrun_result_adv_ctrl.transform.localScale = Vector3.one;
			
			// The ADV controller gets the main object so it can reach the other result
			// controllers.
			speedrun_result_main.speedrun_result_adv_ctrl.Init(speedrun_result_main);
			
			
			
			//mission_pay_ctrl
			speedrun_result_main.mission_pay_ctrl = game_system.pool_system.Spawn ( "SpeedrunResult", speedrun_result_main.prefab_mission_pay.transform, Vector3.zero, Quaternion.identity, null ).GetComponent<MissionPayCtrl>();
			speedrun_result_main.mission_pay_ctrl.transform.parent = speedrun_result_main.UICenter.transform;
			// The mission pay panel sits 80 units below the centre anchor.
			speedrun_result_main.mission_pay_ctrl.transform.localPosition = new Vector3 ( 0,-80,0 );
			speedrun_result_main.mission_pay_ctrl.transform.localScale = Vector3.one;
			// Puts the panel and all of its children on the UIMain layer.
			Utility.SetLayerAll ( speedrun_result_main.mission_pay_ctrl.transform, LayerMask.NameToLayer ( "UIMain" ) );
			
			
			// The fade-in runs only when no fade is already in progress, and the state waits for
			// it to finish.
			if ( !Fade.instance.is_fade ) {
				Fade.instance.fade_in ( 0 );
				while ( true ) {
					if ( Fade.instance.is_end ) {
						break;
					}
					yield return null;
				}
			}
			
			// Enables all buttons once the result UI is visible.
			GameSystem.instance.button_system.state = ButtonState.All;


			yield return null;
			
			// A Retire result type goes straight to playing the results; every other type goes
			// through the start state, which then sends the result API request.
			if (GameSystem.instance.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire) 
			{
				state_ctrl.SetState< SpeedrunResultPlayState >();
			}else{
				state_ctrl.SetState< SpeedrunResultStartState >();
			}
		}
	}


	/// <summary>
	/// Plays the result presentation: title, per-dungeon results and rewards, end-of-battle ADV,
	/// item popup and first-clear bonus, then sets the next state.
	/// </summary>
	public class SpeedrunResultPlayState : StateBase< SpeedrunResultStateCtrl >
	{
		private SpeedrunResultStateCtrl state_ctrl_;
		
		
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl_ = state_ctrl;
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		private IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			
			GameSystem game_system = GameSystem.instance;

			// Starts the floor effect's fade-out only when it is not already fading, then waits
			// for it to end.
			if ( !game_system.fade_effect_ctrl.floor_effect.is_fade ) {
				game_system.fade_effect_ctrl.floor_effect.is_out = true;
				while ( true ) {
					if ( game_system.fade_effect_ctrl.floor_effect.is_end ) {
						break;
					}
					yield return null;
				}
			}

			// mission_id 0 means this was the last floor of the run.
			bool is_floor_end = true;
			if(game_system.data_system.quest_data_system.mission_id != 0){
				is_floor_end = false;
			}
			
			SpeedrunResultCtrl speedrun_result_ctrl = state_ctrl.speedrun_result_main.speedrun_result_ctrl;
			SpeedrunDungeonResultCtrl dungeon_result_ctrl = speedrun_result_ctrl.dungeon_result_ctrl;
			
			SpeedrunResultAdvCtrl speedrun_adventure_adv_ctrl = state_ctrl.speedrun_result_main.speedrun_result_adv_ctrl;
			
			SpeedrunResultTitleCtrl result_title_ctrl = speedrun_result_ctrl.result_title_ctrl;


			speedrun_result_ctrl.Init ();
			
			yield return null;

			// The title, stage-clear text and dungeon reward animation play only when the run
			// continues, meaning the result type is neither Return nor Retire.
			if( CheckContinueSpeedrun() ){
				result_title_ctrl.Init ();
			}
		

			dungeon_result_ctrl.Init ();
			

			//stage clear
			if( CheckContinueSpeedrun() ){
				if(game_system.data_system.quest_data_system.mission_id != 0){
					string get_reward_text = GameSystem.instance.text_manager.GetTextData("get_reward").text;
					// Reads the two decimal digits at positions 7 and 8 of mission_id and shows
					// one less; for mission_id 100200304, Substring(7,2) is "04", so stage 3 is
					// shown. mission_id needs at least nine digits or Substring throws.
					int floor = int.Parse(game_system.data_system.quest_data_system.mission_id.ToString().Substring(7,2));
					result_title_ctrl.Play("result_text_stageclear",string.Format("{0}{1} {2}",game_system.text_manager.GetTextData("stage").text,floor-1,get_reward_text),Color.yellow);
					
					
				}else{
					string get_reward_text = GameSystem.instance.text_manager.GetTextData("get_reward").text;
					// With no next mission, the stage number is the count of floors in the
					// selected area.
					int floor = game_system.data_system.speedrun_system.area_data_list[game_system.data_system.speedrun_system.select_area_data].floor_list.Count;
					result_title_ctrl.Play("result_text_stageclear",string.Format("{0}{1} {2}",game_system.text_manager.GetTextData("stage").text,floor,get_reward_text),Color.yellow);
					
				}
				
				while ( true ) {
					if ( result_title_ctrl.is_end ) {
						break;
					}
					yield return null;
				}
			}
			

			if( CheckContinueSpeedrun() )
			{
				speedrun_result_ctrl.change ();
				dungeon_result_ctrl.open ();

				while ( true )
				{
					// Waits until the result controller has finished its change and the dungeon
					// panel is open.
					if ( ( !speedrun_result_ctrl.is_change ) && dungeon_result_ctrl.is_open )
					{
						break;
					}
					
					yield return null;
				}
				
				dungeon_result_ctrl.play (90);
				
				while ( true ) {
					
					// Once is_play reports true, stop is called and the loop moves on to wait for
					// the reward animation.
					if ( dungeon_result_ctrl.is_play )
					{
						dungeon_result_ctrl.stop();
						break;
					}
					
					yield return null;
				}
				
				// ダンジョン毎の報酬獲得
				while ( true ) {
					
					// Waits for the per-dungeon reward animation to finish.
					if ( ! dungeon_result_ctrl.result_reward.is_play ) {
						break;
					}
					
					yield return null;
				}
			}

			// Entered on the last floor and for every Return or Retire result; a continuing run
			// that is not on its last floor skips the ADV, popups and bonus.
			if ( is_floor_end || ( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Return ) || ( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire ) )
			{
				bool close_get_popup = false;
				
				//バトル終了時の ADV 開始。
				speedrun_adventure_adv_ctrl.StartResultADV ();
				
				while ( true ) {
					
					if ( speedrun_adventure_adv_ctrl.is_end )
					{
						
						break;
						
					}
					
					yield return null;
				}


				speedrun_adventure_adv_ctrl.Close();
				while ( true ) {
					
					if ( speedrun_adventure_adv_ctrl.is_close ) {
						break;
					}
					
					yield return null;
				}


				//取得アイコン
				if( CheckContinueSpeedrun() )
				{

					// Shows the collected-item window with a y scale of 0, puts the buttons in
					// popup mode and sets a flag from the window's OK callback.
					Transform trans = null;

					MenuStrategyReturnWindow window = null;
					trans = game_system.pool_system.Spawn ( "Menu", state_ctrl.speedrun_result_main.prefab_item_window, Vector3.zero, UnityEngine.Quaternion.identity , state_ctrl.speedrun_result_main.UICenter.transform);
					trans.localPosition = Vector3.zero;
					trans.localScale = new Vector3(1,0,1);
					
					game_system.button_system.state = ButtonState.Popup;
					
					window = trans.GetComponent<MenuStrategyReturnWindow>();
					
					window.ok_call_back_ = ()=>{ 
						close_get_popup = true ;
					};
					
					window.SetItemIcon(game_system.data_system.speedrun_system.result_data.get_all_item_data, 1);
					
					while ( true ) {
						
						// Continues once either the ADV skip or the reward skip has been pressed,
						// clearing both flags so a later screen does not see the old press.
						if ( speedrun_adventure_adv_ctrl.result_skip.is_push || dungeon_result_ctrl.result_reward.is_push )
						{
							speedrun_adventure_adv_ctrl.result_skip.is_push = false;
							dungeon_result_ctrl.result_reward.result_skip.is_push = false;
							break;
						}
						
						yield return null;
						
					}
					
					speedrun_adventure_adv_ctrl.result_skip.is_push = false;
					
					
					
					// Then waits for the OK callback to close the item window.
					while ( ! close_get_popup ) {
						yield return null;
					}
				}

				// A non-zero first-clear bonus count plays the mission pay panel in order: open,
				// play, wait three seconds, close, each awaited before the next.
				if(game_system.data_system.speedrun_system.first_clear_bonus.cnt != 0 )
				{
					speedrun_result_ctrl.EndAnimation();
					while(speedrun_result_ctrl.is_change){
						yield return null;
					}


					state_ctrl.speedrun_result_main.mission_pay_ctrl.open ();
					while ( ! state_ctrl.speedrun_result_main.mission_pay_ctrl.is_open ) {
						yield return null;
					}
					
					state_ctrl.speedrun_result_main.mission_pay_ctrl.play ();
					
					while ( ! state_ctrl.speedrun_result_main.mission_pay_ctrl.is_play ) {
						yield return null;
					}
					
					state_ctrl.speedrun_result_main.mission_pay_ctrl.wait ( 3.0f );
					
					while ( ! state_ctrl.speedrun_result_main.mission_pay_ctrl.is_wait ) {
						yield return null;
					}
					
					state_ctrl.speedrun_result_main.mission_pay_ctrl.close ();
					
					while ( ! state_ctrl.speedrun_result_main.mission_pay_ctrl.is_close ) {
						yield return null;
					}


					// The bonus is cleared once shown so it is not shown again.
					game_system.data_system.speedrun_system.first_clear_bonus.id = 0;
					game_system.data_system.speedrun_system.first_clear_bonus.cnt = 0;

				}



				// A continuing run reaching this point is on its last floor, and EndClear moves it
				// to the wait state.
				if( CheckContinueSpeedrun() ){
					EndClear();
				}

				if( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire )
				{
					EndRetire();
				}
			}

			// Each case sets one next state: a non-final floor and a Return result go to the wait
			// state here, while the last floor went through EndClear and a Retire through
			// EndRetire above.
			if( ! is_floor_end &&  CheckContinueSpeedrun() )
			{
				state_ctrl.SetState< SpeedrunResultWaitState >();
			}
			else if( game_system.data_system.speedrun_system.result_type_ == SpeedrunResultType.Return )
			{
				state_ctrl.SetState< SpeedrunResultWaitState >();
			}
			
		}

		/// <summary>
		/// Restores normal button input before leaving for the wait state.
		/// </summary>
		public void EndClear()
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
			state_ctrl_.SetState< SpeedrunResultWaitState >();
		}
		
		/// <summary>
		/// Restores normal button input and leaves for the retire end state.
		/// </summary>
		public void EndRetire()
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
			state_ctrl_.SetState< SpeedrunResultRetireEndState >();
		}

		/// <summary>
		/// True unless the result type is Return or Retire.
		/// </summary>
		bool CheckContinueSpeedrun()
		{
			SpeedrunSystem system = GameSystem.instance.data_system.speedrun_system;
			
			if( (system.result_type_ != SpeedrunResultType.Return) &&  ( system.result_type_ != SpeedrunResultType.Retire ) )
			{
				return true;
			}

			return false;
		}


	}


	
	//==========================================================================================================
	//==========================================================================================================
	public class SpeedrunResultRetireEndState : StateBase< SpeedrunResultStateCtrl >
	{
		/// <summary>
		/// Kept from OnEnter so the coroutine, which takes no parameter, can record the state.
		/// </summary>
		SpeedrunResultStateCtrl state_ctrl_;
		

		private getUserDataAPI get_user_data_API_ = new getUserDataAPI ();

		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl_ = state_ctrl;
			state_ctrl_.PushState ( this );
			state_ctrl_.StartCoroutine ( stateCoroutine ( ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		private IEnumerator stateCoroutine ( )
		{
			// Fades to black, refreshes user data, clears the pools and discards the unbanked run
			// points before loading the lose scene.
			Fade.instance.fade_out(Color.black, 0); 				
			while ( true ) {
				if ( Fade.instance.is_end ) {
					break;
				}
				yield return null;
			}



			get_user_data_API_.Request ();
			while ( true ) {
				if ( get_user_data_API_.is_end ) {
					break;
				}
				yield return null;
			}



			GameSystem game_system = GameSystem.instance;
			
			game_system.pool_system.DespawnAll ( "SpeedrunResult" );
			game_system.pool_system.DespawnAll ( "Adventure" );
			game_system.pool_system.DespawnAll ( "Menu" );
			
			game_system.data_system.user_param.run_point = 0;
			
			game_system.scene_ctrl.setScene("Menu_Lose", false);
		}
	}

	
	
	//==========================================================================================================
	//==========================================================================================================
	public class SpeedrunResultStartState : StateBase< SpeedrunResultStateCtrl >
	{
		/// <summary>
		/// Waits for any running fade to end, then sends the result through the API state.
		/// </summary>
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}
		
		private IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			while ( true ) {
				if ( Fade.instance.is_end ) {
					break;
				}
				yield return null;
			}
			
			state_ctrl.SetState< SpeedrunResultAPIState >();

			yield return null;
		}
	}
	

	//==========================================================================================================
	//==========================================================================================================
	public class SpeedrunResultWaitState : StateBase<SpeedrunResultStateCtrl>
	{
		/// <summary>
		/// Passes straight to the end state.
		/// </summary>
		public override void OnEnter ( SpeedrunResultStateCtrl state_ctrl )
		{
			state_ctrl.PushState ( this );
			state_ctrl.StartCoroutine ( stateCoroutine ( state_ctrl ) );
		}
		
		public override void OnUpdate ( SpeedrunResultStateCtrl state_ctrl )
		{
			
		}

		IEnumerator stateCoroutine ( SpeedrunResultStateCtrl state_ctrl )
		{
			
			state_ctrl.SetState< SpeedrunResultEndState >();

			yield return null;
		}
	}
}
