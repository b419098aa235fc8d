using System.Collections.Generic;

namespace WebClient.Struct
{
    /// <summary>
    /// Base of every answer's response part and of the records in it.
    /// </summary>
    [System.Serializable]
    public class ApiStructBase
    {
        public int info_time;               //お知らせ更新時間

        /// <summary>
        /// Run on each parsed answer before it is handed on; the answers here need nothing more done.
        /// </summary>
        public void update()
        {
        }
    }

    /// <summary>
    /// arena_start_arena
    /// </summary>
    [System.Serializable]
    public class ArenaStartArena : ApiStructBase
    {
        /// <summary>
        /// Record filled from the arena start reply; field names match the reply keys, so renaming
        /// a field breaks the mapping.
        /// </summary>
        public int bg_id;                   //背景画像ID
        public int battle_bgm;              //バトルBGM ID
        public int limit_turn;              //リミットターン数
        public int victory_effect_flag;     //勝利演出フラグ
        /// <summary>
        /// Random seed supplied by the server, presumably so client-side battle randomness follows
        /// the server's sequence.
        /// </summary>
        public int seed;                    //乱数シード
        public int summon_id;               //召喚ID

        public List<CharacterEnemy> character_enemys = new List<CharacterEnemy>(); //攻撃側リストデータ
        public List<OpponentMemoria> opponent_memorias = new List<OpponentMemoria>(); //防御側リストデータ
    }

    /// <summary>
    /// arena_toparena_top情報
    /// </summary>
    [System.Serializable]
    public class ArenaTopInfo : ApiStructBase
    {
        /// <summary>
        /// Field names and types must match the reply keys for serialization; a missing key leaves
        /// the default 0 or empty string.
        /// </summary>
        public int battle_score;            //野良神バトルスコア													通常時と、召喚成功フラグが立っていた場合と
        public int battle_ranking;          //グランプリランキング
        public int battle_medal;            //グランプリメダル数
        public int boss_number;             //最終到達ボスレベル番号
        public int defense_flag;            //防衛足数残り使用回数
        public int battle_title;            //称号
        public string battle_title_name = string.Empty; //称号名称
        public int succession_victory;      //連勝カウント
        public int succession_victory_time; //連勝カウント持続時間
        /// <summary>
        /// 1 means information is present, 2 means it is old, 3 means the character limit was
        /// exceeded.
        /// </summary>
        public int reward_result_code;      //発送報酬リミット状態(1:情報があります 2:古いですよ 3:数が文字数オーバ)
        public string reward_result_message = string.Empty;
        /// <summary>
        /// The comment gives milliseconds, yet the field is an int, which tops out near 2.1
        /// billion.
        /// </summary>
        public int arena_end_time;          //発送報酬開催終了時刻(ミリ秒)								arena起動時チェック。グレーアウト判定
        /// <summary>
        /// In seconds, unlike arena_end_time; it is the wait shown while greyed out until the next
        /// round.
        /// </summary>
        public int update_remaining_time;   //ランキング集計更新待機時間(秒)							グレーアウト時に次開催までを表示する用
    }

    /// <summary>
    /// arena_user_previous過去の発送報酬
    /// </summary>
    [System.Serializable]
    public class ArenaUserPrevious : ApiStructBase
    {
        public int user_id;             //ユーザID
        public int rank;                //順位
        public int previous_arena_id;   //発送開催回番号
    }

    /// <summary>
    /// arena_user_ranking発送報酬ユーザランキング
    /// </summary>
    [System.Serializable]
    public class ArenaUserRanking : ApiStructBase
    {
        public int rank;                //順位
        /// <summary>
        /// The name is spelled "recoad", so it must stay that way to match the reply key.
        /// </summary>
        public int recoad_number;       //記録番号
        public int user_lv;             //ユーザのレベル
        public string user_name = string.Empty; //ユーザ名
        public int battle_score;        //バトルスコア
        public int costume_id;          //コスチュームID
        public int costume_rarity;      //コスチュームレアリティ
        public int costume_lv;          //コスチュームLV
        public int weapon_id;           //武器ID
        public int weapon_rarity;       //武器レアリティ
        public int weapon_lv;           //武器LV
        public int battle_title;        //バトラー称号ID
        public int combat_power;        //戦闘力
    }

    /// <summary>
    /// banner_infoバナー用データ
    /// </summary>
    [System.Serializable]
    public class BannerInfo : ApiStructBase
    {
        /// <summary>
        /// Name taken from the banner master data.
        /// </summary>
        public string banner_name = string.Empty;   // バナー名　master_manege_banner.name
        public string jump_scene = string.Empty; //　画面遷移時、指定するシーン名
    }

    /// <summary>
    /// blackboard_inform掲示板
    /// </summary>
    [System.Serializable]
    public class BlackBoardInfo : ApiStructBase
    {
        public int scene;               //表示を行うシーンID
        public string banner = string.Empty; //掲示板用のバナー名
    }

    /// <summary>
    /// bonus_itemボーナスアイテム
    /// </summary>
    [System.Serializable]
    public class BonusItem : ApiStructBase
    {
        /// <summary>
        /// Both items are created up front so a reply without them leaves empty items instead of
        /// null.
        /// </summary>
        public UserItem bonus_item = new UserItem();    //基礎報酬item
        public UserItem first_bonus_item = new UserItem();  //初回報酬item
    }

    /// <summary>
    /// boost_dataブーストデータ
    /// </summary>
    [System.Serializable]
    public class BoostData : ApiStructBase
    {
        public int target_id;           //対象ID
        public int type;                //種別
        public int remain_time;         //残り時間
        /// <summary>
        /// Defaults to 1, which acts as no change if the value is a multiplier and the reply leaves
        /// it out.
        /// </summary>
        public double effect_value = 1d;    //効果値
    }


    /// <summary>
    /// chapter_dataクエスト情報
    /// </summary>
    [System.Serializable]
    public class ChapterData : ApiStructBase
    {
        /// <summary>
        /// 0 keeps the normal destination; any other value switches to the other one, which uses
        /// manage_shop_id.
        /// </summary>
        public int transition_flag;     //遷移先判定(0以外は替わる)
        public int manage_shop_id;      //交換へ遷移する際に使うID
        public int event_flag;          //イベントフラグ
        public string title = string.Empty;     //タイトル
        public string banner = string.Empty;    //バナー
        /// <summary>
        /// Lists start empty, so a reply without them gives an empty list rather than null.
        /// </summary>
        public List<SectionArray> difficulty = new List<SectionArray>();    //難易度配列データ
        public string gradation = string.Empty; //背景グラデーション
        public List<UserItem> event_item_list = new List<UserItem>();  //各種パーセンテージ
    }

    /// <summary>
    /// character_dataキャラクターデータ
    /// </summary>
    [System.Serializable]
    public class CharacterData : ApiStructBase
    {
        public int master_id;            //キャラマスターID
        /// <summary>
        /// Instance IDs are long here and in CharacterListData, and addPostParam has a long
        /// overload for sending them.
        /// </summary>
        public long instance_id;         //固体番号
        public int intimacy;             //親密度
        public int avatar_id;            //アバター画像ID
        public int status;               //どの状態化　わからん
        public int item_type;            //アイテムタイプ
        public int item;                 //アイテムID
        public int new_badge;            //マーク表示
        public List<int> avatar_acce_id = new List<int>();      //アバター装飾ID
    }

    /// <summary>
    /// character_enemy戦闘用キャラデータ
    /// </summary>
    [System.Serializable]
    public class CharacterEnemy : ApiStructBase
    {
        public int costume_id;      //コスチュームID
        public int costume_lv;      //コスチュームLV
        public int costume_rarity;  //レアリティ
        /// <summary>
        /// Symbol values are the sacred treasure levels, kept apart from the skill levels.
        /// </summary>
        public int costume_symbol;  //神器レベル
        public int costume_skill_level; //スキルレベル
        public int weapon_id;       //ウエポンID
        public int weapon_lv;       //ウエポンLV
        public int weapon_rarity;   //レアリティ
        public int weapon_symbol;   //神器レベル
        public int weapon_skill_level; //スキルレベル
    }

    /// <summary>
    /// character_intimacy上げた親密度
    /// </summary>
    [System.Serializable]
    public class CharacterIntimacy : ApiStructBase
    {
        public int master_id;            //キャラマスターID
        public int intimacy;            //上がった親密度
    }

    /// <summary>
    /// character_launcher変更ランチャー
    /// </summary>
    [System.Serializable]
    public class CharacterLauncher : ApiStructBase
    {
        public int master_id;           //更新を行ったキャラのID
        public LauncherInfo launcher = new LauncherInfo();        //ランチャー情報
    }

    /// <summary>
    /// character_list_dataキャラ一覧でのキャラデータ
    /// </summary>
    [System.Serializable]
    public class CharacterListData : ApiStructBase
    {
        public int master_id;       //キャラマスターID
        public long instance_id;     //個体番号
        public int intimacy;        //親密度
        public int status;          //状態
        public int new_episode_num; //新規エピソード数
    }

    /// <summary>
    /// character_pause_dataキャラポーズデータ
    /// </summary>
    [System.Serializable]
    public class CharacterPauseData : ApiStructBase
    {
        public int pause_id;        //ポーズID
        public string icon = string.Empty;      //ポーズアイコン
        public string state_name = string.Empty;    //ステート名
    }

    /// <summary>
    /// demo_bookデモブック
    /// </summary>
    [System.Serializable]
    public class DemoData : ApiStructBase
    {
        public int demo_id;     //デモID
        public string adv_name = string.Empty;  //Advシナリオ名
    }
}
