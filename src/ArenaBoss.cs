/*
 * Runs the arena boss screen. When spawned, it sets the boss name board, spawns and initialises a
 * status panel from the pool, and pushes its back-key handler. If the boss list is empty, it also
 * shows a no-data popup that returns to the previous screen. OnDespawned returns the panel and
 * pops that handler. PushBoss, reached from a boss plate, goes to the shortage state when no arena
 * points remain. Otherwise it fills the shared arena and battle data for the chosen boss and moves
 * to the boss battle state.
 */
using UnityEngine;
using System.Collections;

public class ArenaBoss : MonoBehaviour
{
    //---------------------------
    // Private member.
    //---------------------------
    ArenaMain main_;
    ArenaSystem arena_system_;

    [SerializeField] MenuPrefabBase menu_base_;
    [SerializeField] Transform      arena_status_prefab_;
    [SerializeField] Transform      status_parent_tr_;              // 生成場所のTransform.
    Transform                       status_tr_;                     // 生成するプレファブのTransform.
    ArenaTopStatus arena_top_status_;

    //---------------------------
    // Private method.
    //---------------------------
    void Awake()
    {
        // main_ is looked up here and again in Start; OnSpawned uses it for the name board.
        GameObject arena_main                   = GameObject.Find( "ArenaMain" );
        main_                                   = arena_main.GetComponent< ArenaMain >();
    }

    void Start()
    {
        GameObject arena_main                   = GameObject.Find( "ArenaMain" );
        main_                                   = arena_main.GetComponent< ArenaMain >();
        arena_system_                           = GameSystem.instance.data_system.arena_system;
    }

    void OnSpawned()
    {
        // データ取得.
        arena_system_                   = GameSystem.instance.data_system.arena_system;

        // ボス用ネームボード画像.
        main_.SetNameBoard( "arena_title_boss" );

        // ステータス.
        status_tr_                  = GameSystem.instance.pool_system.Spawn
        (
            "Arena",
            arena_status_prefab_,
            Vector3.zero,
            Quaternion.identity,
            status_parent_tr_
        );

        status_tr_.localPosition            = Vector3.zero;
        status_tr_.localScale               = Vector3.one;

        arena_top_status_                   = status_tr_.GetComponent< ArenaTopStatus >();
        arena_top_status_.InitStatus();

        // ボス情報データが無い.
        if( arena_system_.boss_list.Count <= 0 )
        {
            // An empty boss list opens a popup whose coroutine moves to "BackButton" after the
            // close animation ends; the back key is still enabled below.
            StartCoroutine( PopupCoroutine() );
        }

        // バックキーを押せるようにする.
        GameSystem.instance.button_system.back_key.enabled  = true;
        // This push is matched by the Pop in OnDespawned.
        GameSystem.instance.button_system.back_key.Push( PushBackKey );
    }

    void OnDespawned()
    {
        // ステータスを返却.
        if( status_tr_ != null )
        {
            // status_tr_ is only set in OnSpawned, so the null check covers a despawn before any
            // spawn.
            GameSystem.instance.pool_system.Despawn( "Arena", status_tr_, 0f );
        }

        GameSystem.instance.button_system.back_key.Pop();
    }

    private IEnumerator PopupCoroutine()
    {
        bool popup_closed           = false;
        PopupSystem popup_system    = GameSystem.instance.popup_system;

        PopupParam popup_param = new PopupParam
        {
            popup_mode_                 = PopupMode.Normal,                 //ポップアップのモード
            header_text_key_            = "arena_boss_nodata_title",        //ヘッダーのキー
            popup_text_key_             = "arena_boss_nodata",              //ポップアップの本文
            ok_call_back_               = () => { PopupClose(); },          //コールバック
            end_animation_call_back_    = () => { popup_closed = true; }    //終了後にコールバック
        };
        popup_system.param_         = popup_param;

        popup_system.OpenWindow();

        // Waits until the end animation callback sets popup_closed, so the state change follows
        // the close animation.
        while( !popup_closed )
        {
            yield return null;
        }


        menu_base_.NextState( "BackButton" );
    }


    void PopupClose()
    {
        PopupSystem popup_system    = GameSystem.instance.popup_system;
        popup_system.Close();
    }

    private void PushBackKey()
    {
        // The back key acts only while buttons are in the All or Normal state; a press in any
        // other state is ignored.
        if( GameSystem.instance.button_system.state == ButtonState.All ||
            GameSystem.instance.button_system.state == ButtonState.Normal )
        {
            arena_system_.arena_sound_manager.PlaySECancel();
            menu_base_.NextState( "BackButton" );
        }
    }

    public void PushBoss( int number )
    {
        GameSystem game_system = GameSystem.instance;
        {
            game_system.data_system.arena_system.arena_sound_manager.PlaySESelect();    // 決定SE.
            // With zero or negative arena points the select sound still plays but no battle data
            // is written, and the menu goes to "Shortage".
            if( game_system.data_system.menu_system.arena_point <= 0 )
            {
                menu_base_.NextState( "Shortage" );
                return;
            }

            BattleDataSystem bd_system      = game_system.data_system.battle_data_system;
            bd_system.battle_type           = BattleDataSystem.BATTLE_TYPE.ARENA;       // バトルタイプ.
            bd_system.wave_type             = BattleDataSystem.WaveType.Boss;           // ウェーブタイプ.

            game_system.data_system.arena_system.Enemy_Type                    = ArenaSystem.ENEMY_TYPE.kBOSS;// 敵風のタイプ.

            game_system.data_system.arena_system.battle_Player_id              = 0;                           // プレイヤー.
            // number is the plate index that ArenaBossList assigns in boss_list order, so it
            // selects the boss id and mission id from the same list.
            game_system.data_system.arena_system.boss_id                       = arena_system_.boss_list[ number ].boss_id_;      // ボスID.
            game_system.data_system.arena_system.boss_battle_id                = arena_system_.boss_list[ number ].mission_id_;  // バトルID.

            game_system.data_system.arena_system.defense_record_id             = 0;
            game_system.data_system.arena_system.defense_team                  = false;
            game_system.data_system.arena_system.revenge                       = false;                       // リベンジ.
            // The combo count from the player's arena data carries into the battle as the win
            // streak.
            game_system.data_system.arena_system.succession_win_count          = arena_system_.self_data.combo;         // 連勝数.
            game_system.data_system.arena_system.bonus_add_parameter           = false;
            game_system.data_system.quest_data_system.result_data.exp = 0;           // 経験値.

            main_.return_arena           = true;                        // アリーナステートで開始するフラグ.

            // 絆ゲージ利用.
            BattleDataSystem.KizunaGaugeParam param = bd_system.kizuna_gauge[ 0 ];
            // The coefficient comes from the arena ratio, and the gauge count, fever flag and
            // fever turn count on param are zeroed before the boss state starts.
            bd_system.Kizuna_Gauge_Coefficient      = bd_system.arena_kizuna_ratio; // アリーナ進行に必要な絆ポイントで更新.
            param.kizuna_gauge_num                  = 0;           // 絆使用フラグ.
            param.fever_flag                        = false;       // フィーバーフラグ.
            param.fever_turn_count                  = 0;

            menu_base_.NextState( "Boss" );
        }
    }
}
