/*
 * Arena menu scene controller built on MenuMainBase. Start fetches the shared arena system,
 * creates the Arena pool tag, starts the BGM, loads menu sounds, fades in and stops loading tips.
 * Each frame Update counts real seconds to tick down the combo timer and reload cooldown held in
 * the arena system, which the screens only display. It also counts frames to return the navigator
 * figure to its default face after a touch reaction. OnDestroy resets arena battle state unless
 * return_arena was set, which ArenaPvp does before starting an arena battle. InitFigure must run
 * before any navigator figure method, since they all go through figure_ctrl.
 */
using System;
using UnityEngine;
public class ArenaMain : MenuMainBase {
    public const int REWARD_RESULT_PRIZE = 0;
    public const int REWARD_RESULT_FAILED = 9;
    public const int REWARD_RESULT_NONE = 10;
    [HideInInspector]
    public bool debug_offline;
    [Header("Arena")]
    private float timeElapsed;
    private Transform figure_tr_;
    [SerializeField]
    private Transform figure_prefab_;
    [SerializeField]
    private GameObject adv_root_main_;
    [SerializeField]
    private GameObject adv_root_sub_;
    [SerializeField]
    private BoxCollider adv_col_;
    /// <summary>
    /// Frame counter for the navigator's touch reaction: each touch adds 30 and the value is capped
    /// at 300; Update takes one off per frame and restores the default face when it reaches zero.
    /// </summary>
    private int panic_wait_;
    /// <summary>
    /// When true, OnDestroy keeps the battle type, succession win count and bonus flag so they
    /// carry into the arena battle that follows.
    /// </summary>
    private bool return_arena_;
    public MenuFade menu_fade;
    private ArenaSystem arena_system_;
    private bool navi_touch_ = true;
    private FigureModelData.Type navi_default_face_ = FigureModelData.Type.Delight;    

    public bool return_arena{
		get{ return return_arena_; }
		set{ return_arena_ = value; }
	}

	#region Unity
	protected override void Awake() {
        // Fetched in Awake as well as Start, so the arena system is set before the first Update.
        arena_system_ = GameSystem.instance.data_system.arena_system;
        base.Awake();
    }
    protected override void Start() 
    {
        arena_system_ = GameSystem.instance.data_system.arena_system;
        GameSystem.instance.pool_system.CreateTag("Arena");
        prefab_manager_.SetCallBack(this.OnPrefabMake);
        // The fade time passed here works out to 15.
        GameSystem.instance.sound_ctrl.FadeBGMIn( "bgm", "bgm/", "bgm_mission_0001", true, 0.3f * 50.0f );
        GameSystem.instance.sound_ctrl.SoundDataLoadList("se/", "sound_menu");
        GameSystem.instance.button_system.state = ButtonState.Normal;
        // Cleared on entry, so only an opponent chosen in this scene keeps arena battle state when
        // the scene is destroyed.
        return_arena_ = false;

        // フェードイン
        Fade fade = GameSystem.instance.fade;
        if (!fade.is_fade)
        {
            fade.fade_in();
        }

		// ロードチップ
		LoadingTipsCtrl loadingtips = GameSystem.instance.loading_tips_ctrl;
		if (loadingtips.is_play == true) {
			loadingtips.stop ();
		}

        // The base Start runs last, after the pool tag, prefab callback, sound and button state
        // are ready.
        base.Start();
    }
    protected override void EndCallBack() {
        base.EndCallBack();
        GameSystem.instance.pool_system.DespawnAll("Arena");
        GameSystem.instance.pool_system.DespawnAll("Menu");
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // The search rank is reset whether or not the scene is left for an arena battle.
        GameSystem.instance.data_system.arena_system.select_search_rank = 0;
        GameSystem.instance.sound_ctrl.SoundDataClear("sound_menu");

        if( return_arena_ == false ){
            // バトル時のステートを通常に戻す
            GameSystem.instance.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.NORMAL;
            // アリーナの強化ボーナス用リザルトで参入する
            GameSystem.instance.data_system.arena_system.succession_win_count = 0;
            GameSystem.instance.data_system.arena_system.bonus_add_parameter = false;
        }
        // Releases the navigator figure spawned by InitFigure under the Adventure tag.
        GameSystem.instance.pool_system.DespawnAll( "Adventure" );
	}
    private void Update() {
        // Elapsed time is reset to zero instead of being reduced by one second, so the fraction
        // past one second is dropped and each tick lands a little later than exactly one second.
        this.timeElapsed += UnityEngine.Time.deltaTime;
        if( this.timeElapsed >= 1.0f ) {
            if( this.arena_system_.self_data.combo_time > 0 )
            {
                --this.arena_system_.self_data.combo_time;
                // Example: combo_time 1 becomes 0 on this tick, so combo is cleared too; ArenaPvp
                // then shows a zero combo and the none text.
                if( this.arena_system_.self_data.combo_time <= 0 ) {
                    this.arena_system_.self_data.combo_time = 0;
                    this.arena_system_.self_data.combo = 0;
                }
            }
            if( this.arena_system_.last_reload_time > 0 ) {
                this.arena_system_.last_reload_time -= 1;
            }
            this.timeElapsed = 0.0f;
        }

        // Counted in frames, not seconds: one touch adds 30, so the default face returns after 30
        // frames.
        if (this.panic_wait_ > 0) {
            --this.panic_wait_;
            if (this.panic_wait_ <= 0) {
                this.SetFigureType(navi_default_face_);

               // Brings the figure models back in line with the collider's current enabled state
               // after the reaction face ends.
               if( adv_col_ != null )
               {
					SetFigureActive(adv_col_.enabled);
				}
			}
        }
    }
    #endregion
    #region Navi

    public FigureCtrl figure_ctrl {
        get;
        private set;
    }

    /// <summary>
    /// Spawns the navigator under this transform from the Adventure pool, wires its main and sub
    /// roots, starts loading the figure data and picks this visit's default face.
    /// </summary>
    public void InitFigure() {
        GameSystem.instance.pool_system.CreateTag("Adventure");
        this.figure_tr_ = GameSystem.instance.pool_system.Spawn("Adventure", this.figure_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        this.figure_ctrl = this.figure_tr_.GetComponent<FigureCtrl>();
        this.figure_ctrl.rootMain = this.adv_root_main_;
        this.figure_ctrl.rootSub = this.adv_root_sub_;
        this.figure_ctrl.load("data/figure/", "figure_1001");

        // 表情をランダム提案
        int rand = UnityEngine.Random.Range(0, 4);

        switch (rand)
        {
            case 0:
                navi_default_face_ = FigureModelData.Type.Normal;
                break;
            case 1:
                navi_default_face_ = FigureModelData.Type.Serious;
                break;
            case 2:
                navi_default_face_ = FigureModelData.Type.Delight;
                break;
            default:
                navi_default_face_ = FigureModelData.Type.Happy;
                break;
        }
    }
    public bool IsLoadFigure() {
        // Polled after InitFigure to learn when the figure data has finished loading.
        return this.figure_ctrl.is_load;
    }
    /// <summary>
    /// The touch collider and every figure model are switched together, so the navigator can't be
    /// touched while hidden.
    /// </summary>
    public void SetFigureActive(bool flag) {
        this.adv_col_.enabled = flag;
        foreach (FigureModel fm in this.figure_ctrl.figure_model_list) {
            fm.is_active = flag;
        }
    }
    public void SetFigureTypeDefault() {
        this.SetFigureType(this.navi_default_face_);
    }
    public void SetFigureType(FigureModelData.Type type) {
        foreach (FigureModel fm in this.figure_ctrl.figure_model_list) {
            fm.setType((int)type);
        }
    }
    #endregion
    #region PrefabManager
    public void OnPrefabMake(GameObject obj) {
    }
    public void CharacterDetailWindow() {
    }
    public void OnDefault() {
    }
    #endregion
    /// <summary>
    /// Input is turned off while the loading animation plays; StopLoadingAnim sets it back to All.
    /// </summary>
    public void PlayLoadingAnim(){
		menu_fade.fade_out ();
		GameSystem.instance.loading.play ();
		GameSystem.instance.button_system.state = ButtonState.Off;
	}
	public void StopLoadingAnim(){
		menu_fade.fade_in ();
		GameSystem.instance.loading.end ();
		GameSystem.instance.button_system.state = ButtonState.All;
	}
    /// <summary>
    /// Each touch adds 30 frames to the reaction: below 300 the navigator looks frightened, and at
    /// 300 it turns angry and the counter is clamped. Example: ten quick touches give 10 × 30 =
    /// 300, which is the angry face.
    /// </summary>
    private void PushNaviTouch() {

        if (!navi_touch_)
        {
            return;
        }

        this.panic_wait_ += 30;

        if (this.panic_wait_ >= 300)
        {
            this.SetFigureType(FigureModelData.Type.Anger);
            panic_wait_ = 300;
        }
        else {
            this.SetFigureType(FigureModelData.Type.Fright);
        }
    }

    public void SetNameBoard( string text_key )
	{
		// Sets the header name board through the prefab manager; the text is looked up by the
		// given key.
		prefab_manager_.SetNameBoardNameOnly ("NameBoard", text_key );
	}
}
