/*
 * Builds and wires the album adventure's controllers, and turns on its start button once two
 * separate loads have both reported ready. CreateCtrl spawns each controller from the pool under
 * the "Adventure" tag and hands later controllers references to earlier ones, so its creation
 * order matters. StillReady and LuaReady may arrive in either order. Whichever comes second
 * triggers ReadyCheck, which installs the start-button callback on the AlbumAdventureStateCtrl
 * found on state_obj_ and switches the button system back on. The properties expose the spawned
 * controllers to the state machine.
 */
using UnityEngine;
using Facebook.Unity;

public class AlbumAdventureMain : MonoBehaviour
{
	/// <summary>
	/// These are the ready flags for the two loads; LuaReady is sent by the adventure load state
	/// once its script or file has finished loading.
	/// </summary>
	private bool	still_ready_ = false;						// スチルの準備ができたか
	private bool	lua_ready_ = false;							// Luaの準備ができたか

	/* 型 ----------------------------------------------------*/
	// シーン
	private SceneState scene_state_;
	/// <summary>
	/// Each controller field stays null until CreateCtrl spawns it and is not reassigned there
	/// afterwards, so repeated CreateCtrl calls reuse the existing instances.
	/// </summary>
	private BgCtrl bg_ctrl_;
	private FigureCtrl figure_ctrl_;
	private MessageCtrl message_ctrl_;
	private AdventureCtrl adventure_ctrl_;
	private AdventureLuaCtrl adventure_lua_ctrl_;
	private FlashEffect flash_effect_;

	[SerializeField] GameObject state_obj_;
	[SerializeField] BgCtrl prefab_bg_ctrl_;
	[SerializeField] FigureCtrl prefab_figure_ctrl_;
	[SerializeField] MessageCtrl prefab_message_ctrl_;
	[SerializeField] AdventureCtrl prefab_adventure_ctrl_;
	[SerializeField] AdventureLuaCtrl prefab_adventure_lua_ctrl_;
	[SerializeField] FlashEffect prefab_flash_effect_;

	// カメラ
	[SerializeField] GameObject camera_main_;
	[SerializeField] GameObject camera_sub_;
	[SerializeField] CameraViewport camera_viewport_;

	// UI
	[SerializeField] GameObject UITop_;
	[SerializeField] GameObject UITopRight_;
	[SerializeField] GameObject UITopLeft_;
	[SerializeField] GameObject UICenter_;
	[SerializeField] GameObject UIBottom_;
	[SerializeField] GameObject UIBottomCenter_;

	// ルート
	[SerializeField] GameObject rootMain_;
	[SerializeField] GameObject rootSub_;

	/* プロパティ -----------------------------------------------------------*/
	public SceneState scene_state
	{
		get { return scene_state_; }
		set { scene_state_ = value; }
	}
	public AdventureCtrl adventure_ctrl
	{
		get { return adventure_ctrl_; }
	}
	public AdventureLuaCtrl adventure_lua_ctrl
	{
		get { return adventure_lua_ctrl_; }
	}
	public MessageCtrl message_ctrl
	{
		get { return message_ctrl_; }
	}
	public FlashEffect flash_effect
	{
		get { return flash_effect_; }
	}
	public BgCtrl bg_ctrl
	{
		get { return bg_ctrl_; }
	}
	public FigureCtrl figure_ctrl
	{
		get { return figure_ctrl_; }
	}
	/* パブリック・メソッド ---------------------------*/

	/*
	 * コントロールクラス生成
	 */
	public void CreateCtrl()
	{
		// ゲームシステム取得
		GameSystem game_system = GameSystem.instance;

		// プール　シーンで追加
		game_system.pool_system.CreateTag( "Adventure" );

		// Spawned only when missing. The pooled instance is moved under state_obj_ with zero local
		// offset and unit scale, the placement every controller here gets except the flash effect.
		if( bg_ctrl_ == null )
		{
			bg_ctrl_ = game_system.pool_system.Spawn( "Adventure" , prefab_bg_ctrl_.transform).GetComponent<BgCtrl>();
			bg_ctrl_.transform.parent = state_obj_.transform;
			bg_ctrl_.transform.localPosition = Vector3.zero;
			bg_ctrl_.transform.localScale = Vector3.one;

			bg_ctrl_.rootMain = rootMain_;
			bg_ctrl_.rootSub = rootSub_;
		}
		if( figure_ctrl_ == null )
		{
			figure_ctrl_ = game_system.pool_system.Spawn( "Adventure" , prefab_figure_ctrl_.transform).GetComponent<FigureCtrl>();
			figure_ctrl_.transform.parent = state_obj_.transform;
			figure_ctrl_.transform.localPosition = Vector3.zero;
			figure_ctrl_.transform.localScale = Vector3.one;

			figure_ctrl_.rootMain = rootMain_;
			figure_ctrl_.rootSub = rootSub_;
		}
		if( message_ctrl_ == null )
		{
			message_ctrl_ = game_system.pool_system.Spawn( "Adventure" , prefab_message_ctrl_.transform).GetComponent<MessageCtrl>();

			message_ctrl_.transform.parent = state_obj_.transform;
			message_ctrl_.transform.localPosition = Vector3.zero;
			message_ctrl_.transform.localScale = Vector3.one;

			// UI
			message_ctrl_.UITop = UITop_;
			message_ctrl_.UITopRight = UITopRight_;
			message_ctrl_.UITopLeft = UITopLeft_;
			message_ctrl_.UICenter = UICenter_;
			message_ctrl_.UIBottom = UIBottom_;
			message_ctrl_.UIBottomCenter = UIBottomCenter_;

			// The figure controller is created in the block above, so on the first call the
			// message controller receives a non-null reference here.
			message_ctrl_.figure_ctrl = figure_ctrl_;
		}
		if( flash_effect_ == null )
		{
			flash_effect_ = game_system.pool_system.Spawn( "Adventure" , prefab_flash_effect_.transform).GetComponent<FlashEffect>();
			// Unlike the other controllers, the flash effect is parented to the bottom UI anchor,
			// not to state_obj_, and placed at a fixed vertical offset within it.
			flash_effect_.transform.parent = UIBottom_.transform;
			flash_effect_.transform.localPosition = new Vector3( 0, 400.0f, 0 );
			flash_effect_.transform.localScale = Vector3.one;
		}
		if( adventure_ctrl_ == null )
		{
			adventure_ctrl_ = game_system.pool_system.Spawn( "Adventure" , prefab_adventure_ctrl_.transform).GetComponent<AdventureCtrl>();

			adventure_ctrl_.transform.parent = state_obj_.transform;
			adventure_ctrl_.transform.localPosition = Vector3.zero;
			adventure_ctrl_.transform.localScale = Vector3.one;

			adventure_ctrl_.camera_viewport = camera_viewport_;

			// These four references come from fields filled earlier in this method, so this block
			// has to stay after the background, figure, message and flash blocks.
			adventure_ctrl_.bg_ctrl = bg_ctrl_;
			adventure_ctrl_.figure_ctrl = figure_ctrl_;
			adventure_ctrl_.message_ctrl = message_ctrl_;
			adventure_ctrl_.flash_effect = flash_effect_;

			adventure_ctrl_.camera_main = camera_main_;
			adventure_ctrl_.camera_sub = camera_sub_;

			// UI
			adventure_ctrl_.UITop = UITop_;
			adventure_ctrl_.UITopRight = UITopRight_;
			adventure_ctrl_.UITopLeft = UITopLeft_;
		}
		if( adventure_lua_ctrl_ == null )
		{
			adventure_lua_ctrl_ = game_system.pool_system.Spawn( "Adventure" , prefab_adventure_lua_ctrl_.transform).GetComponent<AdventureLuaCtrl>();

			adventure_lua_ctrl_.transform.parent = state_obj_.transform;
			adventure_lua_ctrl_.transform.localPosition = Vector3.zero;
			adventure_lua_ctrl_.transform.localScale = Vector3.one;

			// Created last because it takes the adventure and message controllers assigned above.
			adventure_lua_ctrl_.adventure_ctrl = adventure_ctrl_;
			adventure_lua_ctrl_.message_ctrl = message_ctrl_;
		}
	}

	/* スチルの準備ができたか */
	public void StillReady()
	{
		still_ready_ = true;
		
		// If the Lua signal has not arrived yet, this call only records the still flag and
		// ReadyCheck does nothing.
		ReadyCheck();
	}
	/* Luaの準備ができたか */
	public void LuaReady()
	{
		lua_ready_ = true;
		
		ReadyCheck();
	}
	/* 準備できているかチェック */
	private void ReadyCheck()
	{
		// 準備できたら
		if( still_ready_ && lua_ready_ )
		{
			// スタートボタンのコールバックを設定
			state_obj_.GetComponent<AlbumAdventureStateCtrl>().SetStartButtonCallBuck();

			// ボタンシステムを使用可能にする
			GameSystem.instance.button_system.state = ButtonState.All;

			// Both flags are cleared, so the callback and button state are applied once per pair
			// of ready signals; a repeated single signal alone does nothing.
			still_ready_ = lua_ready_ = false;
		}
	}
}
