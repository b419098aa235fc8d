/*
 * Runs the album's adventure playback as a chain of states, each entered through SetState and
 * driven by a coroutine started on this component. Enabling the object turns buttons off and
 * enters the init state, which moves to loading after one frame. Loading builds the controllers if
 * needed, loads either a Lua script or a plain adventure file, reports readiness to
 * AlbumAdventureMain and waits for the start flag. Start then hands over to play, play to wait,
 * and wait to end once the running controller reports it has finished. End closes the message
 * window, gives input back to the still screen and deactivates this object, so enabling it again
 * restarts the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class AlbumAdventureStateCtrl : StateContextBase<AlbumAdventureStateCtrl, AlbumAdventureStateCtrl.AlbumAdventureInitState>
{
	[SerializeField] AlbumAdventureMain	adventure_main_;
	[SerializeField] Transform	adv_start_button_prefab_;
	/// <summary>
	/// Created by AwakeStartButton on first use and kept for later runs. SetStartButtonCallBuck
	/// dereferences it without a check, so AwakeStartButton has to run first.
	/// </summary>
	private AdvStartButton		adv_start_button_;
	/// <summary>
	/// Set true by StartAdventure, the callback installed on the start button.
	/// </summary>
	public bool					is_play_ = false;
	public string				currentState_;

	/* プロパティ -----------------------------------------------------------*/
	public AlbumAdventureMain adventure_main
	{
		get { return adventure_main_; }
	}
		
	/* 有効になった */
	private void OnEnable()
	{
		// Buttons stay off until AlbumAdventureMain.ReadyCheck sets them to All after both ready
		// signals arrive.
		GameSystem.instance.button_system.state = ButtonState.Off;
		SetState<AlbumAdventureInitState>();
		
		return;
	}
	
	/* スタートボタン生成 */
	public void AwakeStartButton()
	{
		// Spawns the button once from the Menu pool as a child of this object; later calls only
		// re-enable the collider of the existing button.
		if( adv_start_button_ == null )
		{
			Transform obj = GameSystem.instance.pool_system.Spawn( "Menu", adv_start_button_prefab_, Vector3.zero, Quaternion.identity, transform );
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.one;
			adv_start_button_ = obj.GetComponent<AdvStartButton>();
		}
		else{
			adv_start_button_.EnableCollider( true );
		}
	}
	/* スタートボタンのコールバック設定 */
	public void SetStartButtonCallBuck()
	{
		adv_start_button_.SetCallBuck( new AdvStartCallBack( StartAdventure ) );
	}
	
	/* ステートを積む */
	public void PushState( StateBase<AlbumAdventureStateCtrl> type )
	{
		// Records the entered state's runtime type name, with the replacement applied, in
		// currentState_; nothing is stacked.
		currentState_ = type.GetType().ToString().Replace ("AdventureStateCtrl.", string.Empty);
	}

	//始める
	public void StartAdventure()
	{
		is_play_ = true;
	}
	
	/* ステート：シンクリッド終了処理 */
	public class AlbumAdventureEndState : StateBase<AlbumAdventureStateCtrl>
	{
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			// Every state here records itself in OnEnter and starts its work as a coroutine on the
			// state controller; their OnUpdate methods are empty.
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
		}
		
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}
		
		/* コルーチン */
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			// メッセージクローズ
			state_ctrl.adventure_main.adventure_ctrl.message_ctrl.close();
			// Each step is polled once per frame until its end flag is set, so the adventure's
			// ending only starts after the message window has finished closing.
			while( state_ctrl.adventure_main.adventure_ctrl.message_ctrl.message_obj.is_end == false ){ yield return null; }
			
			// シナリオ　アニメーション設定
			state_ctrl.adventure_main.adventure_ctrl.end();
			while( state_ctrl.adventure_main.adventure_ctrl.is_end == false ){ yield return null; }

			AlbumStillController album_still_controller = GameObject.Find( "StillManager" ).GetComponent<AlbumStillController>();
			album_still_controller.SetColliderEnabled( true );
			
			// The pushed back-key handler runs once: it calls PushScreenCollider on the still
			// controller, disables the back key and pops itself.
			GameSystem.instance.button_system.back_key.Push( () => {
				album_still_controller.GetComponentInChildren<StillController>().PushScreenCollider();
				GameSystem.instance.button_system.back_key.enabled = false;
				GameSystem.instance.button_system.back_key.Pop();
			});
			GameSystem.instance.button_system.back_key.enabled = true;
			
			// Deactivating this object stops coroutines running on it at their next yield. The
			// data writes below still run in this frame, and enabling the object again re-enters
			// the init state through OnEnable.
			state_ctrl.gameObject.SetActive( false );
			
			// プレイ情報書き換え
			GameSystem game_system = GameSystem.instance;
			DataSystem  data_system = game_system.data_system;
			AdventureDataSystem adv_data = data_system.adventure_data_system;

			string path_name = "data/story/";
			string file_name = "main/story_main_00_01.event";

			// Overwrites the shared adventure file and path with a fixed story entry, replacing
			// whatever the album run had set.
			adv_data.adventure_file = file_name;
			adv_data.adventure_path = path_name;
			
			yield return null;
		}
	}

	/* ステート:アドベンチャー初期化状態 */
	public class AlbumAdventureInitState : StateBase<AlbumAdventureStateCtrl>
	{
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
		}
		
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}
		
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			yield return null;
			
			state_ctrl.SetState<AlbumAdventureLoadState>();
		}
	}
	
	/* ステート:アドベンビューロード状態 */
	public class AlbumAdventureLoadState : StateBase<AlbumAdventureStateCtrl>
	{
		
		/* ローカル変数 -------------------------------------------------------*/
		private AlbumMain				main_ = null; //追加

		/* パブリック・メソッド -----------------------------------------------*/
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
		}
		
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}

		/* ステート：ロード処理 */
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			// Finds AlbumMain by object name; the wait at the end of this coroutine polls its
			// adventure_state_.is_play_ flag.
			main_ = GameObject.Find("AlbumMain").GetComponent<AlbumMain>(); //追加
			// ---------------------
			// 画像、データなどのロード
			// ---------------------
			
			// コントローラ生成
			if( state_ctrl.adventure_main.adventure_ctrl == null )
			{
				// Controllers are built on the first run only; a non-null adventure controller is
				// taken as the sign that CreateCtrl already ran.
				state_ctrl.adventure_main.CreateCtrl();
			}
			
			// ゲームシステム取得
			GameSystem game_system = GameSystem.instance;
			
			// プレイ情報からパスと書く
			DataSystem  data_system = game_system.data_system;
			AdventureDataSystem adv_data = data_system.adventure_data_system;
			
			
			
			// アドベンチャー読み込み
			if( adv_data.adventure_lua == true )
			{
				// テスト用変数
				string path_name = adv_data.adventure_path;
				// The Lua path appends ".txt" to the stored file name, so
				// "main/story_main_00_01.event" becomes "main/story_main_00_01.event.txt"; the
				// plain path below uses the name as stored.
				string file_name = adv_data.adventure_file + ".txt";

				AdventureLuaCtrl adv_lua_ctrl = null;
				adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
				adv_lua_ctrl.load( 0, path_name, file_name );
				while( adv_lua_ctrl.is_load == false ){ yield return null; }
				
				// The window is hidden here and shown again only in the play state.
				adv_lua_ctrl.message_ctrl.message_obj.gameObject.SetActive(false);
				//メッセージが読み込まれた「はい」、「いいえ」のボタンを削除する。
				game_system.button_manager.RemoveButton(adv_lua_ctrl.message_ctrl.message_obj.transform.FindChild("body/window").GetComponent<Common.UI.Button>());
			}
			else
			{
				// アドベンチャー読み込み
				AdventureCtrl adventure_ctrl = null;
				adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;
				// テスト用変数
				string path_name = adv_data.adventure_path;
				string file_name = adv_data.adventure_file;
				adventure_ctrl.load( 0, path_name, file_name );
				while( adventure_ctrl.is_load == false ){ yield return null; }
				
				adventure_ctrl.message_ctrl.message_obj.gameObject.SetActive(false);
				//メッセージが読み込まれた「はい」、「いいえ」のボタンを削除する。
				game_system.button_manager.RemoveButton(adventure_ctrl.message_ctrl.message_obj.transform.FindChild("body/window").GetComponent<Common.UI.Button>());
			}
			
			// 準備できたら
			state_ctrl.adventure_main.LuaReady();
			
			// スタート待ち
			while( main_.adventure_state_.is_play_ == false ){ yield return null; }
			// Moves to the start state only after the start button has been pressed and the flag
			// polled above has turned true.
			state_ctrl.SetState<AlbumAdventureStartState>();
			// Cleared after the switch so that a later run of this state waits for a new press
			// instead of passing straight through.
			main_.adventure_state_.is_play_ = false; // 追加

			yield return null;
		}
	}
	
	/* ステート:アドベンチャー実行状態 */
	public class AlbumAdventurePlayState : StateBase<AlbumAdventureStateCtrl>
	{
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
		}
		
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}
		
		/* コルーチン */
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			// コントローラ
			AdventureCtrl adventure_ctrl = null;
			adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;
			
			// ゲームシステム取得
			GameSystem game_system = GameSystem.instance;
			
			// プレイ情報からパスと書く
			DataSystem  data_system = game_system.data_system;
			AdventureDataSystem adv_data = data_system.adventure_data_system;
			
			// 処理開始
			if( adv_data.adventure_lua == true )
			{
				AdventureLuaCtrl adv_lua_ctrl = null;
				adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
				
				// Shows the message window hidden during loading, then starts the controller the
				// lua flag selects; initUI runs on the plain adventure controller after either
				// branch.
				adv_lua_ctrl.message_ctrl.message_obj.gameObject.SetActive(true);
				
				adv_lua_ctrl.play();
			}
			else
			{
				// アドベンチャー開始
				adventure_ctrl.message_ctrl.message_obj.gameObject.SetActive(true);
				
				adventure_ctrl.play();

				// 最初しか使わない
				adventure_ctrl.initUI();
				
			}
			
			// 最初しか使わない
			adventure_ctrl.initUI();
			
			
			// Switches to waiting in the same frame that playback starts.
			state_ctrl.SetState<AlbumAdventureWaitState>();
			
			yield return null;
		}
	}
	
	/* ステート：実行前待ち状態 */
	public class AlbumAdventureStartState : StateBase<AlbumAdventureStateCtrl>
	{
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
			
			
		}
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}
		/* ステート：ロード処理 */
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			// 画像、データなどのロード
			yield return null;
			
			state_ctrl.SetState<AlbumAdventurePlayState>();
			
		}
	}
	
	
	/* ステート：処理状態 */
	public class AlbumAdventureWaitState : StateBase<AlbumAdventureStateCtrl>
	{
		public override void OnEnter( AlbumAdventureStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );
			state_ctrl.StartCoroutine( stateCoroutine(state_ctrl) );
			
			
		}
		public override void OnUpdate( AlbumAdventureStateCtrl state_ctrl )
		{
			
		}
		/* ステート：処理終了待ち */
		private IEnumerator stateCoroutine( AlbumAdventureStateCtrl state_ctrl )
		{
			// ゲームシステム取得
			GameSystem game_system = GameSystem.instance;
			
			// プレイ情報からパスと書く
			DataSystem  data_system = game_system.data_system;
			AdventureDataSystem adv_data = data_system.adventure_data_system;

			// 処理終了待ち
			if( adv_data.adventure_lua == true )
			{
				AdventureLuaCtrl adv_lua_ctrl = state_ctrl.adventure_main.adventure_lua_ctrl;
				// The same lua flag chose the loader and the player, so the controller polled here
				// is the one that was loaded and played.
				while( adv_lua_ctrl.is_end == false ){ yield return null; }
			}
			else
			{
				AdventureCtrl adventure_ctrl = null;
				adventure_ctrl = state_ctrl.adventure_main.adventure_ctrl;
				while( adventure_ctrl.is_end == false ){ yield return null; }
			}
			
			state_ctrl.SetState<AlbumAdventureEndState>();
			
			yield return null;
		}
	}

}
