/*
 * Runs the login-bonus flow as a chain of nested states: init, server request, main window,
 * adventure start, today's item popup, then end. Each state starts a coroutine that waits for a
 * flag or a frame and then sets the next state. The end state fades out, despawns four pools and
 * reloads either this scene or Home. login_state_ is written back to the menu system so a reload
 * continues where the previous pass stopped: a comeback bonus is handled first, then the normal
 * bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient.API.user;
using WebClient;
using WebClient.Struct;

/// <summary>
/// ログインボーナスもろもろのState
/// </summary>
public class LoginBonusStateCtrl : StateContextBase<LoginBonusStateCtrl, LoginBonusStateCtrl.LoginBonusInitState>
{
	[SerializeField]
	protected LoginBonusMain main_;
	
	[SerializeField]
	protected Transform main_window_prefab_;
	protected MenuLoginBounsWindow main_window_;
	
	[SerializeField]
	protected Transform item_popup_prefab_;
	protected MenuLoginBonusItemPopUp item_popup_;
	
	[SerializeField]
	protected MenuLoginBonusModelList model_list_;
	
	protected PoolSystem pool_;

	/// <summary>
	/// Receives the name of the entered state type; only the init and end states call PushState.
	/// </summary>
	public string currentState_;

	public enum LoginBonusState
	{
		NONE		= 0,
		NORMAL		= 1,
		COMEBACK	= 2,
	}
	/// <summary>
	/// Counts the bonus passes left: COMEBACK means two, NORMAL means one.
	/// </summary>
	private LoginBonusState login_state_ = LoginBonusState.NONE;
	
	// 初期設定
	protected override void Start()
	{
		base.Start();
		
		pool_ = GameSystem.instance.pool_system;

		LoginBonusStateInit();
	}

	public void PushState( StateBase<LoginBonusStateCtrl> type )
	{
		currentState_ = type.GetType().ToString().Replace( "LoginBonusStateCtrl.", string.Empty );
	}
	
	// メインウインドウ表示
	public void CreateMainWindow()
	{
		if ( main_window_ == null ) {
			// Spawned once and reused; needs at least six entries in back_anchor_list_.
			Transform obj = pool_.Spawn( "Menu", main_window_prefab_, Vector3.zero, Quaternion.identity, main_.back_anchor_list_[ 5 ] );
			obj.localScale = Vector3.one;
			obj.localPosition = new Vector3( 0, 450, 0 );
			main_window_ = obj.GetComponent<MenuLoginBounsWindow>();
		}

		model_list_.gameObject.SetActive( true );

		// Fades in only when no fade is already running.
		if ( !GameSystem.instance.fade.is_fade ) {
			GameSystem.instance.fade.fade_in( 0 );
		}
	}

	public void OpenTodayItemWindow()
	{
		CreateWindowPopup();
		item_popup_.Open( main_.GetTodayLoginBounsItem(), main_.tomorrow_item_info_ );
	}

	private void CreateWindowPopup()
	{
		if ( item_popup_ == null ) {
			// Spawned once and reused; needs at least six entries in anchor_list_.
			Transform obj = pool_.Spawn( "Menu", item_popup_prefab_, Vector3.zero, Quaternion.identity, main_.anchor_list_[ 5 ] );
			obj.localScale = Vector3.one;
			obj.localPosition = new Vector3( 0, 560, 0 );
			item_popup_ = obj.GetComponent<MenuLoginBonusItemPopUp>();
		}
	}

	public bool CheckNextLoginBonus()
	{
		// Steps one pass down and stores it, e.g. COMEBACK becomes NORMAL and returns true, and
		// NORMAL becomes NONE and returns false. Storing NONE makes the next entry choose a fresh
		// starting state.
		login_state_ -= 1;
		GameSystem.instance.data_system.menu_system.login_state_ = login_state_;

		if ( login_state_ <= LoginBonusState.NONE ) {
			return false;
		}

		return true;
	}

	private void LoginBonusStateInit()
	{
		// A stored state means this scene was reloaded for a further pass; otherwise a non-zero
		// comeback id starts with the comeback bonus.
		if ( GameSystem.instance.data_system.menu_system.login_state_ == LoginBonusState.NONE ) {
			if ( GameSystem.instance.data_system.menu_system.comeback_login_bonus_id_ != 0 ) {
				login_state_ = LoginBonusState.COMEBACK;
			}else {
				login_state_ = LoginBonusState.NORMAL;
			}
		}else {
			login_state_ = GameSystem.instance.data_system.menu_system.login_state_;
		}
	}

	public int GetCurrentStateLoginId()
	{
		switch ( login_state_ ) {
		case LoginBonusState.NORMAL:
			return GameSystem.instance.data_system.menu_system.login_bonus_id_;

		case LoginBonusState.COMEBACK:
			return GameSystem.instance.data_system.menu_system.comeback_login_bonus_id_;
		}

		// NONE falls back to the normal login bonus id.
		return GameSystem.instance.data_system.menu_system.login_bonus_id_;
	}

	#region STATE

	// ADV開始（演出のみ）
	public class LoginBonusADVStartState : StateBase<LoginBonusStateCtrl>
	{
		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl.main_.PlayADV();
			// The adventure keeps loading in its own coroutine; this state moves on after one
			// frame without waiting for it.
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

        private IEnumerator stateCoroutine(LoginBonusStateCtrl state_ctrl)
        {
			yield return null;

			state_ctrl.SetState< LoginBonusTodayPopupState >();
        }
    }
	
	// 通信開始
	public class LoginBonusConnectState : StateBase<LoginBonusStateCtrl>
	{
		private LoginBonusStateCtrl state_ctrl_;

		getLoginBonusAPI get_login_bonus_API_ = new getLoginBonusAPI ();
		
		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			
			get_login_bonus_API_.Request( state_ctrl_.GetCurrentStateLoginId() );
			
			// Success parses the response into LoginBonusMain, then moves to the main window
			// state.
			get_login_bonus_API_.on_succeeded += Success;
        }

        public override void OnUpdate (LoginBonusStateCtrl state_ctrl)
        {
        }

        protected void Success(getLoginBonusResponse res)
        {
			Debug.Log( "/_/_/_/_/_/_/_/_/_/_/_/Succes!!" );
			
			LoginBonusMain scene_main = MenuMainBase.current_scene_main as LoginBonusMain;
			
			scene_main.login_bonus_id = res.login_bonus_info.login_bonus_id;
			scene_main.login_bonus_day = res.login_bonus_info.login_days;
			scene_main.pick_up_ = res.pick_up;
			
			scene_main.title_color_ = Utility.CSVToColor( res.title_color );
			scene_main.window_color_ = Utility.CSVToColor( res.window_color );
			scene_main.title_frame_color_ = Utility.CSVToColor( res.title_frame_color );

			foreach( WebClient.Struct.LoginBonusItemInfo data in res.login_bonus_info.login_bonus_data ) {
				// Dictionary.Add throws on a repeated day, so each day in the response must be
				// unique.
				scene_main.bonus_info_dictionary.Add( data.day, data );
			}

			scene_main.tomorrow_item_info_ = res.next_day_login_bonus_data;

			state_ctrl_.SetState<LoginBonusStateCtrl.LoginBonusMainWindowState>();
        }
    }

    // ログインボーナス終了
    public class LoginBonusEndState : StateBase<LoginBonusStateCtrl>
	{
		private GameSystem game_system_;

		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl.PushState( this );
			
			game_system_ = GameSystem.instance;
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoginBonusStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(LoginBonusStateCtrl state_ctrl)
		{
			// Waits for the fade-out before despawning, so the pooled objects stay visible until
			// the screen is covered.
			game_system_.fade.fade_out(0);
			while ( !game_system_.fade.is_end ) { yield return null; }

			game_system_.pool_system.DespawnAll("Home");
			game_system_.pool_system.DespawnAll("Character");
			game_system_.pool_system.DespawnAll("Adventure");
			game_system_.pool_system.DespawnAll("Menu");

			// A remaining pass clears all buttons and reloads this scene; otherwise the flow goes
			// to Home.
			if ( state_ctrl.CheckNextLoginBonus() ) {
				GameSystem.instance.button_manager.AllRemoveButton();
				GameSystem.instance.scene_ctrl.setScene( "LoginBonus", false );
			}else {
				game_system_.scene_ctrl.setScene( "Home", false );
			}
		}
	}

	// 初期化
	public class LoginBonusInitState : StateBase<LoginBonusStateCtrl>
	{
		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoginBonusStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(LoginBonusStateCtrl state_ctrl)
		{
			// Waits one frame before connecting.
			yield return null;

			state_ctrl.SetState<LoginBonusStateCtrl.LoginBonusConnectState>();
		}
	}

	// メインウインドウ表示
	public class LoginBonusMainWindowState : StateBase<LoginBonusStateCtrl>
	{
		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl.CreateMainWindow();
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoginBonusStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(LoginBonusStateCtrl state_ctrl)
		{
			// Waits for the main window to report it has ended.
			while ( !state_ctrl.main_window_.is_end ) {
				yield return null;
			}

			state_ctrl.SetState<LoginBonusStateCtrl.LoginBonusADVStartState>();
		}
	}

	// 本日のアイテム表示
	public class LoginBonusTodayPopupState : StateBase<LoginBonusStateCtrl>
	{
		public override void OnEnter(LoginBonusStateCtrl state_ctrl)
		{
			state_ctrl.OpenTodayItemWindow();
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}
		
		public override void OnUpdate(LoginBonusStateCtrl state_ctrl)
		{
		}
		
		private IEnumerator stateCoroutine(LoginBonusStateCtrl state_ctrl)
		{
			// Waits for the item popup to close, then ends the flow.
			while ( !state_ctrl.item_popup_.is_end_ ) {
				yield return null;
			}

			state_ctrl.SetState<LoginBonusStateCtrl.LoginBonusEndState>();
		}
	}
		
	#endregion
}
