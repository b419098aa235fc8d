/*
 * A single GameSystem is kept alive across scene loads. Awake keeps the first instance it sees,
 * destroys any later copy, and builds the two systems that are not serialized. Most subsystems are
 * references set on the prefab and exposed through read-only properties. Scene control is the
 * exception: the tutorial system's controller wins once it exists, and the local field is used
 * until then. Reboot clears the scene history, pending asset loads and texture loads, in that
 * order.
 */
using UnityEngine;
using Tutorial;

//--------------------------------------
/// <summary>
/// ゲームシステム.
/// Made once in the Boot scene and kept across scenes; holds every system that the screens reach
/// through GameSystem.instance.
/// </summary>
//--------------------------------------
public class GameSystem : MonoBehaviour
{
	/// <summary>
	/// Badge codes of a launcher (LauncherInfo.new_badge).
	/// </summary>
	public static class NEW_BADGE_TYPE
	{
		public const int NEW = -2;	//!< "New" 表示
	}

	/// <summary>
	/// Set only by the surviving instance's Awake, and cleared only when that same object is
	/// destroyed; it stays null before the first Awake runs.
	/// </summary>
	static GameSystem instance_ = null;

	[SerializeField]
	DataSystem					data_system_				= null;		//!< データシステム
	[SerializeField]
	PoolSystem					pool_system_				= null;		//!< プールシステム
	[SerializeField]
	SoundCtrl					sound_ctrl_					= null;		//!< サウンド
	[SerializeField]
	Fade						fade_						= null;		//!< フェード
	[SerializeField]
	PopupSystem					popup_system_				= null;		//!< ポップアップ
	[SerializeField]
	Loading						loading_					= null;		//!< 通信中表示
	[SerializeField]
	NowLoading					now_loading_				= null;		//!< ロード中アイコン
	[SerializeField]
	Downloading					downloading_				= null;		//!< ダウンロード中表示
	[SerializeField]
	LoadingTipsCtrl				loading_tips_ctrl_			= null;		//!< ロード中のTips
	[SerializeField]
	LoadingMemberCtrl			loading_member_ctrl_		= null;		//!< ロード中のキャラクター演出
	[SerializeField]
	FadeEffectCtrl				fade_effect_ctrl_			= null;		//!< フェード演出
	[SerializeField]
	ButtonManager				button_manager_				= null;		//!< ボタン管理
	[SerializeField]
	TutorialSystem				tutorial_system_			= null;		//!< チュートリアル
	[SerializeField]
	TutorialDataCtrl			tutorial_data_ctrl_			= null;		//!< チュートリアルデータ
	[SerializeField]
	AssetsDataLoad				assets_data_load_			= null;		//!< アセットのロード
	[SerializeField]
	VersionDataCtrl				version_data_ctrl_			= null;		//!< アセットのバージョン
	[SerializeField]
	TextureLoadManager			texture_load_manager_		= null;		//!< テクスチャのロード
	[SerializeField]
	CharacterCommonResources	common_resources_			= null;		//!< キャラクター共通リソース
	[SerializeField]
	HomeResourcesManager		home_resources_manager_		= null;		//!< ホームのリソース
	[SerializeField]
	EmotionalManager			emotional_manager_			= null;		//!< 感情アイコン
	[SerializeField]
	BackupSystem				backup_system_				= null;		//!< バックアップ
	[SerializeField]
	ThreadSystem				thread_system_				= null;		//!< スレッド
	[SerializeField]
	ThreadFileCtrl				thread_file_ctrl_			= null;		//!< スレッドでのファイル操作
	[SerializeField]
	SystemLanguage				system_language_			= null;		//!< システムの文言
	[SerializeField]
	WebViewSystem				web_view_system_			= null;		//!< ウェブビュー
	[SerializeField]
	PurchaseSystem				purchase_system_			= null;		//!< 課金
	[SerializeField]
	ResourcesSystem				resources_system_			= null;		//!< リソースの管理
	[SerializeField]
	ThreadJsonCtrl				thread_json_ctrl_			= null;		//!< スレッドでのJson変換
	[SerializeField]
	LuaFileSystem				lua_file_system_			= null;		//!< Luaファイル
	[SerializeField]
	TipsData					tips_data_					= null;		//!< Tipsデータ
	[SerializeField]
	ConnectingCtrl				connecting_ctrl_			= null;		//!< 通信中表示
	[SerializeField]
	InheritSystem				inherit_system_				= null;		//!< 引き継ぎ
	[SerializeField]
	GooglePlaySystem			google_play_system_			= null;		//!< Google Play
	[SerializeField]
	PushInfo					push_info_					= null;		//!< プッシュ通知
	[SerializeField]
	ApiManager					api_manager_				= null;		//!< API通信の順番待ち
	[SerializeField]
	DebugInputSystem			debug_input_system_			= null;		//!< デバッグ入力
	[SerializeField]
	DebugTextBoxRender			debug_text_box_render_		= null;		//!< デバッグ表示

	[SerializeField]
	SceneCtrl					scene_ctrl_					= new SceneCtrl();		//!< シーンコントロール (until the tutorial system's Start makes its own, which the game uses from then on)
	[SerializeField]
	ButtonSystem				button_system_				= new ButtonSystem();	//!< ボタンの状態
	[SerializeField]
	TextManager					text_manager_				= new TextManager();	//!< テキスト

	/// <summary>
	/// Not serialized, so each GameSystem component builds one, including a copy that Awake is
	/// about to destroy.
	/// </summary>
	GameCenter					game_center_				= new GameCenter();		//!< Game Center

	/// <summary>
	/// Null until Awake runs; a duplicate returns early and never gets one.
	/// </summary>
	CoroutineManager			coroutine_manager_			= null;		//!< コルーチン
	BattleCalculationSystem		battle_calculation_system_	= null;		//!< バトル計算

	/// <summary>
	/// Starts false and changes only through the has_session setter; Reboot leaves it as it is.
	/// </summary>
	bool						has_session_				= false;	//!< セッションを持っているか

	public bool					request_check_intimacy		= false;	//!< 絆確認
	public bool					request_get_all_inventory	= false;	//!< 全所持品取得
	public bool					request_get_package_list	= false;	//!< パッケージリスト取得
	public bool					request_get_user_data		= false;	//!< ユーザー取得

	public float				time_start_;							//!< メニューの開始時間

	public bool					FPS_on						= false;	//!< FPS表示 (デバッグ)
	public bool					memory_on					= false;	//!< メモリ表示 (デバッグ)

	//--------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	//--------------------------------------
	void Awake()
	{
		// A later GameSystem throws away its whole GameObject. It returns before touching
		// instance_ or building anything, so the first instance keeps its state and its systems.
		if( instance_ != null && instance_ != this )
		{
			Destroy( gameObject );
			return;
		}
		instance_ = this;
		// The root object, and so every child under it, survives scene changes; the serialized
		// references on it stay valid for the whole run.
		DontDestroyOnLoad( gameObject );

		// Built here and not in a field initializer because it takes this component, and a field
		// initializer cannot refer to this.
		coroutine_manager_			= new CoroutineManager( this );
		battle_calculation_system_	= new BattleCalculationSystem();

		// Initializes the local fallback controller with the fade, not the scene_ctrl property, so
		// the tutorial system's controller is not initialized here.
		scene_ctrl_.initialize( fade_ );
	}

	void OnDestroy()
	{
		// Destroy on a duplicate runs this too; the check keeps that copy from clearing the
		// surviving instance.
		if( instance_ == this )
		{
			instance_ = null;
		}
	}

	//--------------------------------------
	/// <summary>
	/// 再起動. Clears what the screens left loading and the scene history, so that the loads
	/// that follow start anew.
	/// </summary>
	//--------------------------------------
	public void Reboot()
	{
		// Goes through the property, so the history cleared is that of whichever scene controller
		// is current at the time of the call.
		scene_ctrl.ClearStack();
		assets_data_load_.LoadingDataClear();
		texture_load_manager_.Clear();
	}

	//--------------------------------------
	/// <summary>
	/// スリープの許可.
	/// </summary>
	//--------------------------------------
	public void SleepEnable( bool in_enable )
	{
		// True hands the timeout back to the device's own setting; false keeps the screen awake
		// until this is called again with true.
		Screen.sleepTimeout = in_enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	//--------------------------------------
	/// <summary>
	/// 画質の設定.
	/// </summary>
	//--------------------------------------
	public void SetQuality( ImageQuality in_quality )
	{
		// The enum value is used directly as the index into the project's quality list. High (0)
		// picks the first level and Low (2) the third, so the list must be ordered from highest to
		// lowest.
		QualitySettings.SetQualityLevel( (int)in_quality );
	}

	/// <summary>
	/// Null before the first Awake and after the instance is destroyed, so callers that can run at
	/// those times get null.
	/// </summary>
	public static GameSystem instance { get { return instance_; } }

	public DataSystem				data_system					{ get { return data_system_; } }
	public PoolSystem				pool_system					{ get { return pool_system_; } }
	public SoundCtrl				sound_ctrl					{ get { return sound_ctrl_; } }
	public Fade						fade						{ get { return fade_; } }
	public PopupSystem				popup_system				{ get { return popup_system_; } }
	public Loading					loading						{ get { return loading_; } }
	public NowLoading				now_loading					{ get { return now_loading_; } }
	public Downloading				downloading					{ get { return downloading_; } }
	public LoadingTipsCtrl			loading_tips_ctrl			{ get { return loading_tips_ctrl_; } }
	public LoadingMemberCtrl		loading_member_ctrl			{ get { return loading_member_ctrl_; } }
	public FadeEffectCtrl			fade_effect_ctrl			{ get { return fade_effect_ctrl_; } }
	public ButtonManager			button_manager				{ get { return button_manager_; } }
	public TutorialSystem			tutorial_system				{ get { return tutorial_system_; } }
	public TutorialDataCtrl			tutorial_data_ctrl			{ get { return tutorial_data_ctrl_; } }
	public AssetsDataLoad			assets_data_load			{ get { return assets_data_load_; } }
	public VersionDataCtrl			version_data_ctrl			{ get { return version_data_ctrl_; } }
	public TextureLoadManager		texture_load_manager		{ get { return texture_load_manager_; } }
	public CharacterCommonResources	common_resources			{ get { return common_resources_; } }
	public HomeResourcesManager		home_resources_manager		{ get { return home_resources_manager_; } }
	public EmotionalManager			emotional_manager			{ get { return emotional_manager_; } }
	public BackupSystem				backup_system				{ get { return backup_system_; } }
	public ThreadSystem				thread_system				{ get { return thread_system_; } }
	public ThreadFileCtrl			thread_file_ctrl			{ get { return thread_file_ctrl_; } }
	public SystemLanguage			system_language				{ get { return system_language_; } }
	public WebViewSystem			web_view_system				{ get { return web_view_system_; } }
	public PurchaseSystem			purchase_system				{ get { return purchase_system_; } }
	public ResourcesSystem			resources_system			{ get { return resources_system_; } }
	public ThreadJsonCtrl			thread_json_ctrl			{ get { return thread_json_ctrl_; } }
	public LuaFileSystem			lua_file_system				{ get { return lua_file_system_; } }
	public TipsData					tips_data					{ get { return tips_data_; } }
	public ConnectingCtrl			connecting_ctrl				{ get { return connecting_ctrl_; } }
	public InheritSystem			inherit_system				{ get { return inherit_system_; } }
	public GooglePlaySystem			google_play_system			{ get { return google_play_system_; } }
	public PushInfo					push_info					{ get { return push_info_; } }
	public ApiManager				api_manager					{ get { return api_manager_; } }
	public GameCenter				game_center					{ get { return game_center_; } }
	public DebugInputSystem			debug_input_system			{ get { return debug_input_system_; } }
	public DebugTextBoxRender		debug_text_box_render		{ get { return debug_text_box_render_; } }
	/// <summary>
	/// Reads tutorial_system_ first, so that reference must be set. While the tutorial system's
	/// controller is null, the local scene_ctrl_ (initialized in Awake) is returned; after that,
	/// the tutorial's controller is used.
	/// </summary>
	public SceneCtrl				scene_ctrl					{ get { return tutorial_system_.scene_ctrl ?? scene_ctrl_; } }
	public ButtonSystem				button_system				{ get { return button_system_; } }
	public TextManager				text_manager				{ get { return text_manager_; } }
	public CoroutineManager			coroutine_manager			{ get { return coroutine_manager_; } }
	public BattleCalculationSystem	battle_calculation_system	{ get { return battle_calculation_system_; } }

	/// <summary>
	/// This is the player build's version string from the project settings, not a server or asset
	/// version.
	/// </summary>
	public string app_version { get { return Application.version; } }

	/// <summary>
	/// A plain flag with no side effects when set; other code decides when it changes.
	/// </summary>
	public bool has_session
	{
		get { return has_session_; }
		set { has_session_ = value; }
	}
}
