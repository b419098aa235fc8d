/*
 * Screen for choosing a PvP arena opponent. It shows the player's score, combo count, a rotating
 * set of combo bonus texts built in Start, and the remaining combo time. These are refreshed once
 * per second from the self data that ArenaMain counts down. OnSpawned spawns the status panel and
 * pushes a back-key handler; OnDespawned despawns the panel and pops the handler. Button handlers
 * record the chosen opponent in the shared arena system and then move the menu state machine to
 * states such as Enemy, Shortage, Reload, Combo or BackButton. PushDetail first runs a rival-info
 * connection and opens the detail window only if that connection succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaPvp : MonoBehaviour {
    private float timeElapsed;
    private ArenaMain main_;
    private ArenaSystem arena_system_;
    [SerializeField]
    private MenuPrefabBase menu_base_;
    public ArenaPvpEnemyList enemy_list;
    [SerializeField]
    private UILabel score_text;
    [SerializeField]
    private UILabel combo_win_text;
    [SerializeField]
    private UILabel combo_effect_text;
    [SerializeField]
    private UILabel combo_time_text;
    [SerializeField]
    private Transform status_parent_tr_;
    private ArenaTopStatus arena_top_status_;
    private ArenaGetRivalInfoConnect rival_info_;
    /// <summary>
    /// One formatted bonus text per bonus entry for the current combo, shown one at a time in
    /// rotation.
    /// </summary>
    private List<string> combo_effect_name                      = new List<string>();       // エフェクトの種類
    private Transform status_tr_;
    /// <summary>
    /// Index into combo_effect_name, advanced once per second while the combo is active and wrapped
    /// back to 0 at the end.
    /// </summary>
    private int view_effect_name;
    [SerializeField]
    private Transform detail_new_prefab_;
    [SerializeField]
    private Transform arena_status_prefab_;
    [SerializeField]
    private Transform spawn_connect_prefab_;
    private Transform spawn_connect_;
    private ArenaPvpNewDetailWindow detail_window_;
    /// <summary>
    /// ArenaMain is looked up in Awake as well as in Start, so main_ is set before Start runs.
    /// </summary>
    private void Awake() {
        var main = UnityEngine.GameObject.Find("ArenaMain");
        this.main_ = main.GetComponent<ArenaMain>();
    }
    void Start() {

        var main = UnityEngine.GameObject.Find("ArenaMain");
        this.main_ = main.GetComponent<ArenaMain>();

        this.arena_system_ = GameSystem.instance.data_system.arena_system;
        this.SetScore(this.arena_system_.self_data.score);
        this.SetCombo(this.arena_system_.self_data.combo);

        // コンボ数に応じたエフェクト名一覧
        // これがないとエフェクト名一覧が更新されない
        int c = arena_system_.self_data.combo;
        // The bonus list depends on the combo count at the moment Start runs; the texts are not
        // rebuilt when the combo later changes.
        List<BonusParameter> bonus_list = GameSystem.instance.data_system.resources_data_system.GerArenaStatusBonusParamList(c);
        TextManager text_man = GameSystem.instance.text_manager;
        combo_effect_name.Clear();

        foreach (BonusParameter param in bonus_list)
        {
            // Any parameter type not matched below falls back to the none text key.
            string attr_name = "arena_combo_none";

            switch (param.type)
            {
                case CHARACTER_PARAMETER.kATTACK:
                    attr_name = "arena_combo_attack";
                    break;
                case CHARACTER_PARAMETER.kCRITICAL_POWER:
                    attr_name = "arena_combo_critical_power";
                    break;
                case CHARACTER_PARAMETER.kCRITICAL_RATE:
                    attr_name = "arena_combo_critical_rate";
                    break;
                case CHARACTER_PARAMETER.kDEFENSE:
                    attr_name = "arena_combo_defense";                   
                    break;
                case CHARACTER_PARAMETER.kGUARD_RATE:
                    attr_name = "arena_combo_guard_rate";
                    break;
                case CHARACTER_PARAMETER.kMAXHP:
                    attr_name = "arena_combo_max_hp";
                    break;
                case CHARACTER_PARAMETER.kPENETRATION:
                    attr_name = "arena_combo_penetration";
                    break;
                case CHARACTER_PARAMETER.kSPEED:
                    attr_name = "arena_combo_speed";
                    break;
            }

            TextManager.TextData text_data = text_man.GetTextData( attr_name );
            // Each text is formatted with the bonus amount, which replaces the {0} placeholder in
            // the localized string.
            combo_effect_name.Add( string.Format( text_data.text, param.num ));
        }

        // The rotation starts at the first bonus text.
        this.SetComboEffect(this.arena_system_.self_data.combo, 0 );
        this.SetComboTime(this.arena_system_.self_data.combo_time);
    }

    void OnSpawned()
    {
        this.arena_system_ = GameSystem.instance.data_system.arena_system;
        this.main_.SetNameBoard("arena_title_pvp");
        status_tr_ = GameSystem.instance.pool_system.Spawn("Arena", arena_status_prefab_, Vector3.zero, Quaternion.identity, status_parent_tr_);
        status_tr_.localPosition = Vector3.zero;
        status_tr_.localScale = Vector3.one;
        arena_top_status_ = status_tr_.GetComponent<ArenaTopStatus>();
        arena_top_status_.InitStatus();
        // With no opponents, a popup is shown and the screen then goes back.
        if (arena_system_.enemy_list.Count <= 0)
        {
            StartCoroutine(this.NoRivalPopupCoroutine());
        }
        this.transform.localPosition = Vector3.zero;
        GameSystem.instance.button_system.back_key.enabled = true;
        // Pushed here and popped in OnDespawned, so the handler stack stays balanced across pool
        // reuse.
        GameSystem.instance.button_system.back_key.Push(this.PushBackKey);
    }

    void OnDespawned()
    {
        if(status_tr_ != null)
        {
            GameSystem.instance.pool_system.Despawn("Arena", status_tr_, 0);
        }
        GameSystem.instance.button_system.back_key.Pop();
    }

    /// <summary>
    /// OK only asks the popup to close; the BackButton state change waits until the close
    /// animation's callback sets popup_closed, which is checked once per frame.
    /// </summary>
    private IEnumerator NoRivalPopupCoroutine()
    {
        bool popup_closed = false;
        var popup = GameSystem.instance.popup_system;
        popup.param_ = new PopupParam
        {
            popup_mode_ = PopupMode.Normal,     // ポップアップモード
            header_text_key_ = "arena_pvp_nodata_title",      // ヘッダーテキストIDキー
            popup_text_key_ = "arena_pvp_nodata",             // ポップアップテキストIDキー
            ok_call_back_ = () => { this.NoRivalPopupClose(); },           // OK時コールバック
            end_animation_call_back_ = () => { popup_closed = true; }
        };
        popup.OpenWindow();

        while(!popup_closed)
        {
            yield return null;
        }
        menu_base_.NextState("BackButton");
    }
    private void NoRivalPopupClose()
    {
        var popup = GameSystem.instance.popup_system;
        popup.Close();
    }
    
    void Update() {

        // One-shot flag set elsewhere: the status panel is redrawn once and the flag is consumed.
        if( this.arena_system_.reload_status ) {
            if( this.arena_top_status_ != null ) {
                this.arena_top_status_.SetStatus();
            }
            this.arena_system_.reload_status = false;
        }
        this.timeElapsed += Time.deltaTime;
        if( this.timeElapsed >= 1.0f ) {
            if( this.main_ != null ) {

                // コンボを維持している状態であれば
                if( this.arena_system_.self_data.combo_time > 0 ) {

                    // コンボの経過時間を観測
                    this.SetComboTime( this.arena_system_.self_data.combo_time );

                    // 1秒経過したら文字を切り替える
                    ++this.view_effect_name;
                    if( this.view_effect_name >= combo_effect_name.Count ) {
                        this.view_effect_name = 0;
                    }

                    this.SetComboEffect( this.arena_system_.self_data.combo, this.view_effect_name );
                }
                else {      
                    // コンボが切れていたら必要な処理    

                    // コンボ数を相応に
                    this.SetCombo( this.arena_system_.self_data.combo );
                    this.SetComboEffect( this.arena_system_.self_data.combo, this.view_effect_name );
                    this.SetComboTime( this.arena_system_.self_data.combo_time );
                }
            }
            this.timeElapsed = 0.0f;
        }
    }
    void SetScore(int in_score) {
        this.score_text.text = in_score.ToString();
    }
    void SetCombo( int in_combo ) {

        TextManager text_man = GameSystem.instance.text_manager;
        TextManager.TextData text_data = text_man.GetTextData( "arena_mydata_combo" );

        this.combo_win_text.text = string.Format( text_data.text, in_combo );
    }

    // コンボした場合に反映する内容
    void SetComboEffect( int in_combo, int in_index ) {

        TextManager text_man = GameSystem.instance.text_manager;
        if( in_combo > 0 ) {
            
            // Out-of-range indexes fall back to the first text, which covers a list that is
            // shorter than the saved index.
            if( in_index >= combo_effect_name.Count ) 
            {
                in_index = 0;
            }

            // A combo with no bonus entries shows the arena_combo_one text instead.
            if( combo_effect_name.Count > 0 ) {
                this.combo_effect_text.text = combo_effect_name[ in_index ];
            }
            else {
                this.combo_effect_text.text = text_man.GetTextData( "arena_combo_one" ).text;
            }
        }
        else {
            // コンボ0なら文字を「なし」へ
            this.combo_effect_text.text = text_man.GetTextData( "arena_combo_none" ).text;
        }
    }

    // コンボ残り時間
    void SetComboTime( int in_time ) {

        // Without a combo the timer always reads 00:00, whatever time is left.
        if( this.arena_system_.self_data.combo == 0 ) {
            in_time = 0;
        }

        // Seconds are split into minutes and seconds, e.g. 125 gives 02:05. Anything from 3600
        // seconds upward shows 59:59.
        int min = in_time / 60;
        int sec = in_time % 60;

        if( min >= 60 ) {
            min = 59;
            sec = 59;
        }
        this.combo_time_text.text = string.Empty
            + min.ToString("D2") + ":"
            + sec.ToString("D2");
    }

    private void PushBackKey()
    {
        // The back key is ignored in other button states, such as Off during the loading
        // animation.
        if (GameSystem.instance.button_system.state == ButtonState.All ||
            GameSystem.instance.button_system.state == ButtonState.Normal)
        {
            arena_system_.arena_sound_manager.PlaySECancel();
            menu_base_.NextState("BackButton");
        }
    }


    // 対戦ボタンを押す
    public void PushEnemy(int number)
    {
        GameSystem gs = GameSystem.instance;                //ゲームシステム
        // The selection is stored before the BP check, so it is already set when the Shortage
        // state is entered.
        arena_system_.select_enemy = number;
        arena_system_.select_enemy_base_data = arena_system_.enemy_list[number];     // 対戦相手

        gs.data_system.arena_system.arena_sound_manager.PlaySESelect();

        // BPが0なら、不足時の状態へ
        if( gs.data_system.menu_system.arena_point <= 0 ) {
            menu_base_.NextState("Shortage");
            return;
        }

        BattleDataSystem battle = gs.data_system.battle_data_system;
        // Marks the battle as a normal-wave PvP arena fight against this opponent's id, and zeroes
        // the boss, defense record, defense team and revenge settings.
        battle.battle_type = BattleDataSystem.BATTLE_TYPE.ARENA;
        gs.data_system.battle_data_system.wave_type = BattleDataSystem.WaveType.Normal;
        gs.data_system.arena_system.Enemy_Type = ArenaSystem.ENEMY_TYPE.kPVP;
        gs.data_system.arena_system.battle_Player_id = arena_system_.enemy_list[number].id_;
        gs.data_system.arena_system.boss_battle_id = 0;
        gs.data_system.arena_system.defense_record_id = 0;
        gs.data_system.arena_system.defense_team = false;
        gs.data_system.arena_system.revenge = false;
        // リザルトで連続撃破数を反映
        gs.data_system.arena_system.succession_win_count = arena_system_.self_data.combo;

        // 強化の有無
        if ( arena_system_.self_data.combo > 0 ) {
            gs.data_system.arena_system.bonus_add_parameter = true;
        }
        else {
            gs.data_system.arena_system.bonus_add_parameter = false;
        }

        // 経験値を加えない
        gs.data_system.quest_data_system.result_data.exp = 0;

        // アリーナ戻りで要求
        this.main_.return_arena = true;

        BattleDataSystem.KizunaGaugeParam kizunaparam = gs.data_system.battle_data_system.kizuna_gauge[0];

        // 世界観アリーナ専用の絆ゲージ係数設定。
        battle.Kizuna_Gauge_Coefficient = gs.data_system.battle_data_system.arena_kizuna_ratio;
        kizunaparam.kizuna_gauge_num = 0;
        kizunaparam.fever_flag = false;
        kizunaparam.fever_turn_count = 0;
        // The Enemy state is entered only after every battle field has been set.
        menu_base_.NextState("Enemy");
    }

    // 詳細ボタンを押す
    public void PushDetail(int number) {

        // Stores the chosen opponent's id, party and base data, spawns the rival-info connection
        // under this screen and starts a coroutine that waits for it.
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        arena_system_.select_enemy = number;

        // 対戦相手
        arena_system_.select_enemy_id = arena_system_.enemy_list[ arena_system_.select_enemy ].id_;

        // 編成情報
        this.arena_system_.select_enemy_party = this.arena_system_.enemy_list[ this.arena_system_.select_enemy ].param_;

        // 個人情報
        this.arena_system_.select_enemy_base_data = this.arena_system_.enemy_list[this.arena_system_.select_enemy];
        spawn_connect_ = GameSystem.instance.pool_system.Spawn("Menu", spawn_connect_prefab_, Vector3.zero, Quaternion.identity, transform);
        rival_info_ = spawn_connect_.GetComponent<ArenaGetRivalInfoConnect>();
        rival_info_.Init();
        StartCoroutine(this.OpenDetailWindow());
    }
    private IEnumerator OpenDetailWindow()
    {
        // Waits one frame at a time while the connection is running; on failure the coroutine
        // stops and no window appears.
        while(rival_info_.IsConnect())
        {
            yield return null;
        }
        if(!rival_info_.IsSuccess())
        {
            yield break;
        }
        var spawn_transform = GameSystem.instance.pool_system.Spawn("Menu", detail_new_prefab_, Vector3.zero, Quaternion.identity, transform);
        // The window's Y is offset by the negative of this screen's own Y.
        spawn_transform.localPosition = new Vector3(0, -this.transform.localPosition.y, 0);
        // Spawned flattened on Y.
        spawn_transform.localScale = new Vector3(1, 0, 1);
        detail_window_ = spawn_transform.GetComponent<ArenaPvpNewDetailWindow>();
        detail_window_.SetDetail(this.arena_system_.enemy_list[this.arena_system_.select_enemy]);
        // Subscribed here and removed in CloseDetailWindow, so a reused window doesn't pile up
        // handlers.
        detail_window_.close_callback += this.CloseDetailWindow;
        yield return null;
    }
    private void CloseDetailWindow()
    {
        if(spawn_connect_ != null)
        {
            detail_window_.close_callback -= this.CloseDetailWindow;
            // Returns the connection object to the Menu pool once the detail window closes.
            GameSystem.instance.pool_system.Despawn("Menu", spawn_connect_, 0);
        }
    }

    // 再探索ボタンを押す
    public void PushReload() {

        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();

        // Reload mode is chosen in priority order: an active combo gives the buff reload, else a
        // running cooldown gives the rapid reload, else a normal reload. Example: combo_time 0 and
        // last_reload_time 5 goes to ReloadRapid.
        if( this.arena_system_.self_data.combo_time > 0 ) {
            this.BuffReload();
        }
        else if( this.arena_system_.last_reload_time > 0 ) {
            this.RapidReload();
        }
        else {
            this.Reload();
        }
    }

    public void BuffReload() {
        GameSystem.instance.data_system.arena_system.flg_allwin_update = false;
        menu_base_.NextState("ReloadBuff");
    }

    public void RapidReload() {
        GameSystem.instance.data_system.arena_system.flg_allwin_update = false;
        menu_base_.NextState("ReloadRapid");
    }

    public void Reload() {
        // Only the normal reload also clears the paid-update flag.
        GameSystem.instance.data_system.arena_system.flg_paid_update = false;
        GameSystem.instance.data_system.arena_system.flg_allwin_update = false;
        menu_base_.NextState("Reload");
    }

    // コンボの詳細ボタン
    public void PushComboDetail() {
        GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
        menu_base_.NextState("Combo");
    }
}
