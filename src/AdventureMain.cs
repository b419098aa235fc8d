/*
 * Builds the adventure scene's controllers from prefabs and wires them together. Start creates the
 * Adventure pool tag and loads the adventure sound list. CreateCtrl then spawns the background,
 * figure, message, flash effect, adventure and Lua controllers under that tag. It parents each one
 * and hands it the scene roots, UI anchors, cameras and sibling controllers it needs. The
 * adventure controller receives the four controllers made before it, and the Lua controller
 * receives the adventure and message controllers, so the creation order matters. The state machine
 * reaches the results through adventure_ctrl and adventure_lua_ctrl.
 */
using UnityEngine;

/// <summary>
/// 冒険シーンメイン.
/// </summary>
public class AdventureMain : MonoBehaviour
{
    //---------------------------------------------------------------------------------------
    // メンバー変数

    private SceneState scene_state_;            // シーンステート

    /// <summary>
    /// These hold the spawned instances, distinct from the prefab fields below. They stay null
    /// until CreateCtrl runs.
    /// </summary>
    private BgCtrl bg_ctrl_;                    // 背景コントローラ
    private FigureCtrl figure_ctrl_;            // 表示物コントローラ
    private MessageCtrl message_ctrl_;          // メッセージコントローラ
    private AdventureCtrl adventure_ctrl_;      // 冒険コントローラ
	private AdventureLuaCtrl adventure_lua_ctrl_;      // 冒険Luaコントローラ
    private FlashEffect flash_effect_;          // フラッシュエフェクト

    //---------------------------------------------------------------------------------------
    // シリアライズ変数

    [SerializeField]
    private GameObject state_obj_;              // シーンステートオブジェクト
    /// <summary>
    /// The prefab fields serve only as spawn templates; their transforms are what the pool
    /// receives.
    /// </summary>
    [SerializeField]
    private BgCtrl prefab_bg_ctrl_;             // 背景コントローラ
    [SerializeField]
    private FigureCtrl prefab_figure_ctrl_;     // 表示物コントローラ
    [SerializeField]
    private MessageCtrl prefab_message_ctrl_;   // メッセージコントローラ
    [SerializeField]
    private AdventureCtrl prefab_adventure_ctrl_;   // 冒険コントローラ
    [SerializeField]
    private AdventureLuaCtrl prefab_adventure_lua_ctrl_;   // 冒険Luaコントローラ
    [SerializeField]
    private FlashEffect prefab_flash_effect_;   // フラッシュエフェクト
    [SerializeField]
    private GameObject camera_main_;            // メインカメラ
    [SerializeField]
    private GameObject camera_sub_;             // サブカメラ
    [SerializeField]
    private CameraViewport camera_viewport_;    // ビューポート
    /// <summary>
    /// UI anchors. The message controller gets all six, the adventure controller only the three top
    /// ones, and the flash effect is parented under UIBottom_.
    /// </summary>
    [SerializeField]
    private GameObject UITop_;                  // UI（上）
    [SerializeField]
    private GameObject UITopRight_;             // UI（上右）
    [SerializeField]
    private GameObject UITopLeft_;              // UI（上左）
    [SerializeField]
    private GameObject UICenter_;               // UI（中）
    [SerializeField]
    private GameObject UIBottom_;               // UI（下）
    [SerializeField]
    private GameObject UIBottomCenter_;         // UI（中下）
    /// <summary>
    /// Scene roots: the background controller gets all three, and the figure controller only the
    /// main and sub roots.
    /// </summary>
    [SerializeField]
    private GameObject rootMain_;               // メイン表示物ルート
    [SerializeField]
    private GameObject rootSub_;                // サブ表示物ルート
    [SerializeField]
    private GameObject rootModel_;              // 表示物ルート

    /// シーンステートを取得.
    public SceneState scene_state
    {
        get
        {
            return scene_state_;
        }
        set
        {
            scene_state_ = value;
        }
    }

	/// 冒険コントローラを取得.
	public AdventureCtrl adventure_ctrl
	{
		get
		{
            return adventure_ctrl_;
		}
	}
	
	/// 冒険Luaコントローラを取得.
	public AdventureLuaCtrl adventure_lua_ctrl
	{
		get
		{
            return adventure_lua_ctrl_;
		}
	}

    //----------------------------------------

    /// <summary>
    ///  開始処理.
    /// </summary>
    void Start()
    {
	    // Creates the Adventure tag that CreateCtrl spawns under and that the end and retire paths
	    // empty with DespawnAll.
	    GameSystem GAME_SYSTEM_ = GameSystem.instance;
	    
        // プールのタグを新規作成.
        GAME_SYSTEM_.pool_system.CreateTag("Adventure");
        
        // サウンドデータリスト読み込み.
        GAME_SYSTEM_.sound_ctrl.SoundDataLoadList("se/", "sound_adv", null);
    }

    /// <summary>
    /// Called from the load state. Each call spawns a fresh set and overwrites the held references.
    /// </summary>
    public void CreateCtrl()
    {
		GameSystem GAME_SYSTEM_ = GameSystem.instance;
		
        // 背景コントローラ作成.
        bg_ctrl_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_bg_ctrl_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<BgCtrl>();
        // Each controller is parented under the state object, then given zero local position and
        // unit scale.
        bg_ctrl_.transform.parent = state_obj_.transform;
        bg_ctrl_.transform.localPosition = Vector3.zero;
        bg_ctrl_.transform.localScale = Vector3.one;

        // 背景コントローラにオブジェクトを登録
        bg_ctrl_.rootMain = rootMain_;
        bg_ctrl_.rootSub = rootSub_;
        bg_ctrl_.rootModel = rootModel_;

        // 表示物コントローラ作成.
        figure_ctrl_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_figure_ctrl_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<FigureCtrl>();
        figure_ctrl_.transform.parent = state_obj_.transform;
        figure_ctrl_.transform.localPosition = Vector3.zero;
        figure_ctrl_.transform.localScale = Vector3.one;
        figure_ctrl_.rootMain = rootMain_;
        figure_ctrl_.rootSub = rootSub_;
        
        // メッセージコントローラ作成.
        message_ctrl_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_message_ctrl_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<MessageCtrl>();
        message_ctrl_.transform.parent = state_obj_.transform;
        message_ctrl_.transform.localPosition = Vector3.zero;
        message_ctrl_.transform.localScale = Vector3.one;
        message_ctrl_.UITop = UITop_;
        message_ctrl_.UITopRight = UITopRight_;
        message_ctrl_.UITopLeft = UITopLeft_;
        message_ctrl_.UICenter = UICenter_;
        message_ctrl_.UIBottom = UIBottom_;
		message_ctrl_.UIBottomCenter = UIBottomCenter_;
        // The figure controller must exist before this line because it is handed to the message
        // controller here.
        message_ctrl_.figure_ctrl = figure_ctrl_;

        // フラッシュエフェクト作成.
        flash_effect_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_flash_effect_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<FlashEffect>();
        // Unlike the others, the flash effect sits under the bottom UI anchor at a fixed local
        // offset.
        flash_effect_.transform.parent = UIBottom_.transform;
        flash_effect_.transform.localPosition = new Vector3( 0.0f, 400.0f, 0.0f );
        flash_effect_.transform.localScale = Vector3.one;
        
        // 冒険コントローラ作成.
        adventure_ctrl_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_adventure_ctrl_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<AdventureCtrl>();
        adventure_ctrl_.transform.parent = state_obj_.transform;
        adventure_ctrl_.transform.localPosition = Vector3.zero;
        adventure_ctrl_.transform.localScale = Vector3.one;
        // These setters overwrite AdventureCtrl's serialized references with the instances built
        // above, plus the scene cameras and viewport.
        adventure_ctrl_.camera_viewport = camera_viewport_;
        adventure_ctrl_.bg_ctrl = bg_ctrl_;
        adventure_ctrl_.figure_ctrl = figure_ctrl_;
        adventure_ctrl_.message_ctrl = message_ctrl_;
        adventure_ctrl_.flash_effect = flash_effect_;
        adventure_ctrl_.camera_main = camera_main_;
        adventure_ctrl_.camera_sub = camera_sub_;
        adventure_ctrl_.UITop = UITop_;
        adventure_ctrl_.UITopRight = UITopRight_;
        adventure_ctrl_.UITopLeft = UITopLeft_;
        
        // 冒険Luaコントローラ作成.
         adventure_lua_ctrl_ = ( GAME_SYSTEM_.pool_system.Spawn( "Adventure", prefab_adventure_lua_ctrl_.transform, Vector3.zero, Quaternion.identity ) as Transform ).GetComponent<AdventureLuaCtrl>();
         adventure_lua_ctrl_.transform.parent = state_obj_.transform;
         adventure_lua_ctrl_.transform.localPosition = Vector3.zero;
         adventure_lua_ctrl_.transform.localScale = Vector3.one;
        // The Lua controller comes last because it takes the adventure and message controllers
        // built above.
        adventure_lua_ctrl_.adventure_ctrl = adventure_ctrl_;
        adventure_lua_ctrl_.message_ctrl = message_ctrl_;
    }
}
