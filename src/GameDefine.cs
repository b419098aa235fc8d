/// <summary>
/// ゲーム内の定数定義
/// </summary>
public class GameDefine
{
    // テーブルのマスター開始IDを定義
    public const int MASTER_BASE = 10000000;

    /// <summary>
    /// Gift box cap. At this count the box is full, and rewards that arrive after that are told
    /// apart by GIFT_SEND_TYPE_LIMIT_OVER and ADD_TYPE_INVENTRY_OVER.
    /// </summary>
    public const int GIFT_STATUS_LIMIT = 100;	/// 受取箱の所持上限数

    /// <summary>
    /// Mission type codes come from server data and are matched by number, so keep each value
    /// fixed. The numbers have gaps (8, 9 and 11 to 21 are not used), so never treat this as a
    /// dense index.
    /// </summary>
    public enum MISSION_TYPE : int
    {
        MISSION_TYPE_TUTORIAL	= 0,	/// チュートリアル
        MISSION_TYPE_NORMAL		= 1,	/// ノーマルダンジョン
        MISSION_TYPE_EVENT		= 2,	/// スカーレットイベント
        MISSION_TYPE_SPEEDRUN	= 3,	/// スカーレットモード
        MISSION_TYPE_ADVENT		= 4,	/// 降臨ダンジョン
        MISSION_TYPE_HARD		= 5,	/// ハードダンジョン
        MISSION_TYPE_HELL		= 6,	/// 深淵ダンジョン
        MISSION_TYPE_ADV		= 7,	/// 追加発掘物ダンジョン
        MISSION_TYPE_DUNGEON	= 10,	/// 公演
        MISSION_TYPE_POINT_EVENT = 22,	/// 2018点数投票報酬イベント:新
    }

    /// <summary>
    /// Episode type values start at 4 and are not contiguous with MISSION_TYPE. Do not cast between
    /// the two enums, even where the names match.
    /// </summary>
    public enum EPISODE_TYPE : int
    {
        EPISODE_TYPE_NORMAL		= 4,	// ダンジョンノーマル
        EPISODE_TYPE_SPEEDRUN	= 5,	// スカーレットモード
        EPISODE_TYPE_STORY		= 6,	// story
    }
    /// <summary>
    /// ミッションイベント
    /// </summary>
    public enum MISSION_EVENT : int
    {
        /// <summary>
        /// Event codes are spaced out (4, 5, 6, 10, 20, 30), so stored data keeps these exact
        /// values. Do not renumber them into a run.
        /// </summary>
        EVENT_TALK		= 4,	/// トーク
        EVENT_ITEM_DROP	= 5,	/// アイテムゲット
        EVENT_MOVE		= 6,	///アイテム移動
        EVENT_ENEMY		= 10,	/// 敵戦
        EVENT_BOSS		= 20,	/// ボス戦
        EVENT_GOHST		= 30,	/// 模擬戦
    }

    /// <summary>
    /// Codes come in groups: 1 to 3 for the reason a gift was sent, 9 to 11 for the sending
    /// channel, and 80 and up for debug and dummy sends.
    /// </summary>
    public enum GIFT_SEND_TYPE : int
    {
        GIFT_SEND_TYPE_OPERATION		= 1,	// オペレーション
        GIFT_SEND_TYPE_LOGINBONUS		= 2,	// ログインボーナス
        GIFT_SEND_TYPE_LIMIT_OVER		= 3,	// 上限超過

        GIFT_SEND_TYPE_BATCH	= 9,	//バッチ
        GIFT_SEND_TYPE_NORMAL	= 10,	//通常
        GIFT_SEND_TYPE_MANAGE	= 11,	//管理ツール

        GIFT_SEND_TYPE_DEBUG	= 80,	//デバッグ
        GIFT_SEND_TYPE_DUMMY	= 90,	//ダミー
        GIFT_SEND_TYPE_MANAGE_DEBUG	= 99,	//管理+デバッグ
    }

    /// <summary>
    /// Two pairs share the values 1 and 2, so MAIL_TYPE_YES_ITEM equals GIFT_INVALID_NO_CHECK and
    /// MAIL_TYPE_NO_ITEM equals GIFT_INVALID_CHECK. A switch on GIFT_TYPE cannot have cases for
    /// both members of a pair, and ToString on such a value may return either name.
    /// </summary>
    public enum GIFT_TYPE : int
    {
        MAIL_TYPE_YES_ITEM = 1,	//アイテムあり
        MAIL_TYPE_NO_ITEM = 2,	//アイテムなし

        GIFT_INVALID_NO_CHECK = 1,	//自動更新無効
        GIFT_INVALID_CHECK = 2,	//自動更新有効
    }

    // プレゼントステータス
    public enum GIFT_STATUS : int
    {
        /// <summary>
        /// Status values skip 5 to 7. GIFT_INVALID_ALL (9) is set apart from the per-gift states
        /// and reads as a query-wide selector.
        /// </summary>
        GIFT_INVALID_NEW = 1,  	//所持プレゼントとして新規登録
        GIFT_INVALID_NO_RECEIVE = 2, //受け取っていないアイテムがある
        GIFT_INVALID_RECEIVE = 3,  	//完全に受け取りずみ
        GIFT_INVALID_ALL_RECEIVE = 4,	//全て受け取り済み
        GIFT_INVALID_DELETE = 8,  //消去
        GIFT_INVALID_ALL = 9  //全て
    }

    // プレゼント送信タイプ
    public enum GIFT_ADD_TYPE : int
    {
        /// <summary>
        /// Zero means the acquisition route is invalid, so a default-initialised GIFT_ADD_TYPE
        /// reads as ADD_TYPE_NULL and not as a real route.
        /// </summary>
        ADD_TYPE_NULL = 0,		// 取得経路不正

        ADD_TYPE_API = 1,		// API
        ADD_TYPE_BATCH = 2,		// バッチ
        ADD_TYPE_INVENTRY_OVER = 3,		// 在庫オーバー

        ADD_TYPE_GIFT = 10,		// プレゼント
        ADD_TYPE_ADMIN = 11,		// 管理ツール

        ADD_TYPE_DEBUG = 80,		// デバッグ
        ADD_TYPE_DUMMY = 90,		// ダミー
        ADD_TYPE_ADMIN_DEBUG = 99,		// 管理ツール
    }

    /// <summary>
    /// バトル終了時結果
    /// </summary>
    public enum MISSION_RESULT_TYPE : int
    {
        /// <summary>
        /// Results are ordered from worst to best (0 to 3), so a higher value means a better
        /// outcome within this enum.
        /// </summary>
        RESULT_RETIRE = 0,	// 撤退
        RESULT_CLEAR = 1,	// クリア
        RESULT_PERFECT_CLEAR = 2,	// タイムボーナス付きクリア
        RESULT_PERFECT_TIMEUP = 3,	// リミットタイムボーナス付きクリア
    }

    public enum STILL_TYPE : int
    {
        STILL_TYPE_STORY		= 1,	//　ストーリー中
        STILL_TYPE_SPEEDRUN		= 2,	//　スカーレットモード中
        STILL_TYPE_COSTUME		= 3,	//　着替え中
    }

    /********************************
     * テーブル定義
     *******************************/
    /// <summary>
    /// 要素
    /// </summary>
    public enum MASTER_ELEMENT : int
    {
        /// <summary>
        /// ELEMENT_NONE (0) is the unset default and differs from ELEMENT_NOTHING (1), which is a
        /// real no-element attribute. Both values need handling.
        /// </summary>
        ELEMENT_NONE		= 0,
        ELEMENT_NOTHING		= 1,	// 無属性
        ELEMENT_FIRE		= 2,	// 火
        ELEMENT_WATER		= 3,	// 水
        ELEMENT_WIND		= 4,	// 風
        ELEMENT_SHINE		= 5,	// 光
        ELEMENT_DARK		= 6,	// 闇
        ELEMENT_CHARACTER	= 7,	// キャラクター
    }

    /// <summary>
    /// 攻撃型
    /// </summary>
    public enum MASTER_ATTACK_TYPE : int
    {
        /// <summary>
        /// Zero is the unset default. Real attack types run from 1 to 6.
        /// </summary>
        ATTACK_TYPE_NONE		= 0,
        ATTACK_TYPE_ZAN			= 1,	// 斬
        ATTACK_TYPE_KAN			= 2,	// 貫
        ATTACK_TYPE_DA			= 3,	// 打
        ATTACK_TYPE_KOU			= 4,	// 砲
        ATTACK_TYPE_KYO			= 5,	// 拳
        ATTACK_TYPE_SEI			= 6,	// 精
    }

    /// <summary>
    /// 種類
    /// </summary>
    public enum MASTER_WEAPON_TYPE : int
    {
        /// <summary>
        /// Weapon types 1 to 6 line up with SKILL_CONDITIONS 1 to 6 and with AUTO_SKILL_TARGET_TYPE
        /// 101 to 106, in the same order. Changing the order here breaks that alignment.
        /// </summary>
        WEAPON_TYPE_NONE			= 0,
        WEAPON_TYPE_LSWORD			= 1,	// 大剣
        WEAPON_TYPE_KATANA			= 2,	// 刀
        WEAPON_TYPE_SPEAR			= 3,	// 槍
        WEAPON_TYPE_HAMMER			= 4,	// 槌
        WEAPON_TYPE_KNUCKLE			= 5,	// 鈍器
        WEAPON_TYPE_TWO_HANDGUN		= 6,	// 銃
    }

    /// <summary>
    /// レアリティ 
    /// </summary>
    public enum MASTER_RARITY : int
    {
        RARITY_NONE	= 0,
        /// <summary>
        /// Rarity values equal the star count, so RARITY_05 is five stars. Code that compares
        /// rarities with &lt; or &gt; depends on that.
        /// </summary>
        RARITY_01	= 1,	// ★01
        RARITY_02	= 2,	// ★02
        RARITY_03	= 3,	// ★03
        RARITY_04	= 4,	// ★04
        RARITY_05	= 5,	// ★05
        RARITY_06	= 6,	// ★06
    }

    /// <summary>
    /// バトルログ 
    /// </summary>
    public enum MASTER_LOG_TYPE : int
    {
        /// <summary>
        /// -1 is the unset marker so that 0 can stand for a normal attack log entry.
        /// </summary>
        LOG_TYPE_NONE		= -1,
        LOG_TYPE_ATTACK		= 0,	// 攻撃
        LOG_TYPE_SKILL		= 1,	// スキル
        LOG_TYPE_DAMEGE		= 2,	// ダメージ
        LOG_TYPE_E_SKILL	= 3,	// 必殺技
        LOG_TYPE_RECOVER	= 4,	// 回復　効果量
        LOG_TYPE_E_RECOVER	= 5,	// 特大回復効果量
        LOG_TYPE_BATTLE_START = 6,	//戦闘開始
    }

    /// <summary>
    /// スキル発動条件
    /// </summary>
    public enum MASTER_SKILL_CONDITIONS : int
    {
        /// <summary>
        /// Values 1 to 6 follow the weapon order and 7 to 12 follow the elements. Note that the
        /// elements run fire, water, wind, light, dark, none here, while MASTER_ELEMENT puts none
        /// first.
        /// </summary>
        SKILL_CONDITIONS_NONE				= 0,	// なし
        SKILL_CONDITIONS_LSWORD				= 1,	// 大剣種追加
        SKILL_CONDITIONS_KATANA				= 2,	// 刀種追加
        SKILL_CONDITIONS_SPEAR				= 3,	// 槍種追加
        SKILL_CONDITIONS_HAMMER				= 4,	// 槌種追加
        SKILL_CONDITIONS_KNUCKLE			= 5,	// 鈍器種追加
        SKILL_CONDITIONS_TWO_HANDGUN		= 6,	// 銃種追加
        SKILL_CONDITIONS_FIRE				= 7,	// 火属性追加
        SKILL_CONDITIONS_WATER				= 8,	// 水属性追加
        SKILL_CONDITIONS_WIND				= 9,	// 風属性追加
        SKILL_CONDITIONS_SHINE				= 10,	// 光属性追加
        SKILL_CONDITIONS_DARK				= 11,	// 闇属性追加
        SKILL_CONDITIONS_NOTHING			= 12,	// 無属性追加
    }

    /// <summary>
    /// スキル成長率
    /// </summary>
    public enum MASTER_SKILL_GROWTH : int
    {
        /// <summary>
        /// Every entry is written as NONE plus an offset, so each value equals its offset, for
        /// example SKILL_GROWTH_ADD_PARAM_1 is 0 + 3001 = 3001. The thousands digit names the
        /// group: 1 for command wait, 2 for friendship skill, 3 for active effects, 4 for auto
        /// recovery.
        /// </summary>
        SKILL_GROWTH_NONE					= 0,	// なし
        
        SKILL_GROWTH_COMMAND_WAIT			= SKILL_GROWTH_NONE + 1001,		//コマンドウェイト上昇値
        SKILL_GROWTH_COMMAND_CHARGE_TIME	= SKILL_GROWTH_NONE + 1002,		//コマンドウェイト減少値

        SKILL_GROWTH_FRIEND_BAD_STATUS_RATE	= SKILL_GROWTH_NONE + 2001,		//BAD_STATUS成功率（友情スキル用）
        SKILL_GROWTH_FRIEND_SKILL_RATE		= SKILL_GROWTH_NONE + 2002,		//自然回復スキル成功率（友情スキル用）

        SKILL_GROWTH_ADD_PARAM_1			= SKILL_GROWTH_NONE + 3001,				//与ダメージ
        SKILL_GROWTH_ADD_PARAM_2			= SKILL_GROWTH_NONE + 3002,				//被ダメージ
        SKILL_GROWTH_ADD_PARAM_3			= SKILL_GROWTH_NONE + 3003,				//被ダメージ固定値
        SKILL_GROWTH_IGNORE_DEFENSE			= SKILL_GROWTH_NONE + 3004,//防御力無視効果

        SKILL_GROWTH_SECONDARY_RATE			= SKILL_GROWTH_NONE + 3005,		//二次回復量 - 回復スキル時 - 
        SKILL_GROWTH_HP_CHANGE_VALUE		= SKILL_GROWTH_NONE + 3006,		//HP変わる量 - ドレイン、カウンターバフ時 -
        SKILL_GROWTH_DOWN_GUARD_RATE		= SKILL_GROWTH_NONE + 3007,		//ガードを解除する確率

        //特殊系BAD_STATUS
        SKILL_GROWTH_CHANGE_ALL_STATE		= SKILL_GROWTH_NONE + 3008,		//効果全体
        /// <summary>
        /// Suffixes 1 to 4 stand for attack, defense, speed and unused, in that order. The same
        /// order repeats in the RATE and DURATION groups below, so a slot n must mean the same stat
        /// in each group.
        /// </summary>
        SKILL_GROWTH_CHANGE_STATE_1			= SKILL_GROWTH_NONE + 3009,		//攻撃
        SKILL_GROWTH_CHANGE_STATE_2			= SKILL_GROWTH_NONE + 3010,		//防御
        SKILL_GROWTH_CHANGE_STATE_3			= SKILL_GROWTH_NONE + 3011,		//スピード
        SKILL_GROWTH_CHANGE_STATE_4			= SKILL_GROWTH_NONE + 3012,		//未使用

        //特殊系BAD_STATUS
        SKILL_GROWTH_CHANGE_ALL_STATE_RATE	= SKILL_GROWTH_NONE + 3013,		//効果全体付与確率
        SKILL_GROWTH_CHANGE_STATE_RATE_1	= SKILL_GROWTH_NONE + 3014,		//攻撃付与確率
        SKILL_GROWTH_CHANGE_STATE_RATE_2	= SKILL_GROWTH_NONE + 3015,		//防御付与確率
        SKILL_GROWTH_CHANGE_STATE_RATE_3	= SKILL_GROWTH_NONE + 3016,		//スピード付与確率
        SKILL_GROWTH_CHANGE_STATE_RATE_4	= SKILL_GROWTH_NONE + 3017,		//未使用付与確率

        //特殊系BAD_STATUS
        SKILL_GROWTH_ALL_STATE_DURATION_TIME	= SKILL_GROWTH_NONE + 3018,		//効果全体 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_STATE_DURATION_TIME_1		= SKILL_GROWTH_NONE + 3019,		//攻撃 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_STATE_DURATION_TIME_2		= SKILL_GROWTH_NONE + 3020,		//防御 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_STATE_DURATION_TIME_3		= SKILL_GROWTH_NONE + 3021,		//スピード 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_STATE_DURATION_TIME_4		= SKILL_GROWTH_NONE + 3022,		//未使用 継続ターン数（バフ・デバフ）

        //自然回復用
        SKILL_GROWTH_AUTO_ALL_EFFECT_VALUE		= SKILL_GROWTH_NONE +4001,		//自然回復スキル効果全体
        SKILL_GROWTH_AUTO_EFFECT_VALUE_1		= SKILL_GROWTH_NONE +4002,		//自然回復スキル攻撃
        SKILL_GROWTH_AUTO_EFFECT_VALUE_2		= SKILL_GROWTH_NONE +4003,		//自然回復スキル防御
        SKILL_GROWTH_AUTO_EFFECT_VALUE_3		= SKILL_GROWTH_NONE +4004,		//自然回復スキルスピード
        SKILL_GROWTH_AUTO_EFFECT_VALUE_4		= SKILL_GROWTH_NONE +4005,		//自然回復スキル未使用

        //特殊系BAD_STATUS
        SKILL_GROWTH_AUTO_CHANGE_ALL_STATE_RATE		= SKILL_GROWTH_NONE + 4006,		//効果全体付与確率
        SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_1		= SKILL_GROWTH_NONE + 4007,		//攻撃付与確率
        SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_2		= SKILL_GROWTH_NONE + 4008,		//防御付与確率
        SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_3		= SKILL_GROWTH_NONE + 4009,		//スピード付与確率
        SKILL_GROWTH_AUTO_CHANGE_STATE_RATE_4		= SKILL_GROWTH_NONE + 4010,		//未使用付与確率

        //特殊系BAD_STATUS
        SKILL_GROWTH_AUTO_ALL_STATE_DURATION_TIME	= SKILL_GROWTH_NONE + 4011,		//効果全体 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_AUTO_STATE_DURATION_TIME_1		= SKILL_GROWTH_NONE + 4012,		//攻撃 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_AUTO_STATE_DURATION_TIME_2		= SKILL_GROWTH_NONE + 4013,		//防御 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_AUTO_STATE_DURATION_TIME_3		= SKILL_GROWTH_NONE + 4014,		//スピード 継続ターン数（バフ・デバフ）
        SKILL_GROWTH_AUTO_STATE_DURATION_TIME_4		= SKILL_GROWTH_NONE + 4015,		//未使用 継続ターン数（バフ・デバフ）
    }

    /// <summary>
    /// スキル 上昇値 種類
    /// </summary>
    public enum MASTER_SKILL_POWERUP : int
    {
        /// <summary>
        /// Members are not in value order. 1xx covers currency, 2xx buff and bad-state effects, 3xx
        /// element buffs, 4xx base stats, and 501 auto recover. NONE is 1, not 0, so a zero value
        /// matches no member.
        /// </summary>
        SKILL_POWERUP_NONE			= 1,	// なし
        SKILL_POWERUP_MAX_HP		= 401,	// 最大ＨＰ
        SKILL_POWERUP_ATTACK		= 402,	// 攻撃力
        SKILL_POWERUP_DEFENSE		= 403,	// 防御力
        SKILL_POWERUP_SPEED			= 404,	// 素早さ
        SKILL_POWERUP_PENETRATION	= 405,	// 防御貫通力
        SKILL_POWERUP_GUARD_RATE	= 406,	// ガード率
        SKILL_POWERUP_CRITICAL_RATE	= 407,	// クリティカル率
        SKILL_POWERUP_CRITICAL_POWER= 408,	// クリティカル威力
        SKILL_POWERUP_AUTO_RECOVER	= 501,	// 自動回復

        /// <summary>
        /// The order 201 to 211 closely follows MASTER_BAD_STATE 1xx and the SKILL_POWERUP stats,
        /// but the numbers do not line up one to one, so map them by name and not by arithmetic.
        /// </summary>
        SKILL_POWERUP_BUFF_ATTACK	= 201,	// 攻撃力上昇
        SKILL_POWERUP_BUFF_DEFENSE	= 202,	// 防御力上昇
        SKILL_POWERUP_BUFF_SPEED	= 203,	// 素早さ上昇
        SKILL_POWERUP_STUN			= 204,	// スタン
        SKILL_POWERUP_WEAKENING		= 205,	// 弱体化
        SKILL_POWERUP_UNGUARD		= 206,	// ガード不可
        SKILL_POWERUP_UNRECOVER		= 207,	// 回復不可
        SKILL_POWERUP_POISON		= 208,	// 毒
        SKILL_POWERUP_BURN			= 209,	// 燃焼
        SKILL_POWERUP_CURSE			= 210,	// 呪い
        SKILL_POWERUP_INSTANT_DEATH	= 211,	// 即死

        SKILL_POWERUP_NOTHING		= 300,	// なし
        SKILL_POWERUP_FIRE			= 301,	// 火バフ
        SKILL_POWERUP_WATER			= 302,	// 水バフ
        SKILL_POWERUP_WIND			= 303,	// 風バフ
        SKILL_POWERUP_SHINE			= 304,	// 光バフ
        SKILL_POWERUP_DARK			= 305,	// 闇バフ

        SKILL_POWERUP_COIN			= 101,	// ゴールド
        SKILL_POWERUP_STRENGTH_STONE	= 102,	// ストーン
    }

    /// <summary>
    /// スキルターゲット
    /// </summary>
    public enum MASTER_SKILL_TARGET : int
    {
        SKILL_TARGET_NONE		= 0,	// なし
        SKILL_TARGET_MYSELF		= 1,	// 自分
        SKILL_TARGET_CURRENT	= 2,	// 今攻撃を受けている対象
        SKILL_TARGET_CURRENT_RANDOM	= 3,	// 今攻撃している対象からランダムで対象選択
        SKILL_TARGET_CURRENT_SIDE	= 4,	// 自分の周り
        SKILL_TARGET_ENEMY		= 5,	// 今攻撃している対象（変更）
        SKILL_TARGET_ENEMY_RANDOM= 6,	// 敵からランダムで対象選択
        SKILL_TARGET_SECONDARY	= 7,	// 二次攻撃対象
        SKILL_TARGET_ENEMY_SIDE	= 8,	// 現在攻撃している対象の周り
        SKILL_TARGET_ALL		= 9,	// 敵全体
        SKILL_TARGET_ALL_RANDOM	= 10,	// 敵全体からランダムで対象選択
        /// <summary>
        /// Self-destruct works differently from the other targets. The skill targets the user, the
        /// type field holds the recoil damage, and the value field is a fixed amount, as the
        /// existing note says. Pair it with CHANGE_HP_TYPE values 6 and 7.
        /// </summary>
        SKILL_TARGET_DESTRUCT	= 11,	// 自壊:SKILL はターゲットを自分に、TYPE は反動ダメージ、VALUE は固定値
    }


    /// <summary>
    /// スキルの種類 
    /// </summary>
    public enum MASTER_SKILL_TYPE : int
    {
        SKILL_TYPE_NONE		= 0,	// なし
        SKILL_TYPE_NORMAL	= 1,	// 通常
        SKILL_TYPE_DAMEGE	= 2,	// 直接ダメージ
        SKILL_TYPE_BUFF_DEBUFF= 3,	// BUFF_DEBUFF
    }

    /// <summary>
    /// HP変化の種類
    /// </summary>
    public enum CHANGE_HP_TYPE : int
    {
        HP_TYPE_NONE			= 0,	// なし
        HP_TYPE_FIXED			= 1,	// 固定値
        HP_TYPE_ADD_PARAMETER	= 2,	// パラメータ加算
        HP_TYPE_DRAIN			= 3,	// ドレイン
        HP_TYPE_AVERAGE			= 4,	// 平均
        HP_TYPE_HIGH			= 5,	// 最大
        HP_TYPE_DESTRUCT		= 6,	// 自壊
        HP_TYPE_RECOIL			= 7,	// 反動
    }

    /// <summary>
    /// バッドステート 
    /// </summary>
    public enum MASTER_BAD_STATE : int
    {
        /// <summary>
        /// Values 1 to 6 are stat up and down pairs where odd means up and even means down, and
        /// each needs bad_state_par1. 1xx are ailments, and 2xx remove effects, which matches
        /// BAD_STATE_ACTION_RELEASE.
        /// </summary>
        BAD_STATE_NONE				= 0,	// なし
        BAD_STATE_ATTACK_UP			= 1,	// 攻撃力上昇 (必要パラメーター bad_state_par1)
        BAD_STATE_ATTACK_DOWN		= 2,	// 攻撃力減少 (必要パラメーター bad_state_par1)
        BAD_STATE_DEFENSE_UP		= 3,	// 防御力上昇 (必要パラメーター bad_state_par1)
        BAD_STATE_DEFENSE_DOWN		= 4,	// 防御力減少 (必要パラメーター bad_state_par1)
        BAD_STATE_SPEED_UP			= 5,	// 素早さ上昇 (必要パラメーター bad_state_par1)
        BAD_STATE_SPEED_DOWN		= 6,	// 素早さ減少 (必要パラメーター bad_state_par1)
        BAD_STATE_STUN				= 101,	// スタン付与
        BAD_STATE_WEAKENED			= 102,	// 弱体化
        BAD_STATE_ = 103,
        BAD_STATE_NOGUARD			= 104,	// ガード不可
        BAD_STATE_NO_RECOVER		= 105,	// 回復無し
        BAD_STATE_POISON			= 106,	// 毒
        BAD_STATE_BURN				= 107,	// 灼熱
        BAD_STATE_CURSE				= 108,	// 呪い
        BAD_STATE_DEAD				= 109,	// 即死
        BAD_STATE_ALL_BUFF			= 201,	// 全強化状態解除
        BAD_STATE_ALL_DEBUFF		= 202,	// 全弱体化状態解除
        BAD_STATE_ALL_BAD_STATE		= 203,	// 全バッドステート解除
    }

    /// <summary>
    /// バッドステートアクション 
    /// </summary>
    public enum MASTER_BAD_STATE_ACTION : int
    {
        BAD_STATE_ACTION_NONE		= 0,	// なし
        BAD_STATE_ACTION_ADD		= 1,	// バッドステート付与
        BAD_STATE_ACTION_RELEASE	= 2,	// バッドステート解除
        BAD_STATE_ACTION_SPECIAL	= 3,	// 特殊
    }


    /// <summary>
    /// バトルパターン 
    /// </summary>
    public enum MASTER_NATURE : int
    {
        /// <summary>
        /// Zero means unset. Battle patterns 1 to 6 are real personalities.
        /// </summary>
        NATURE_NONE		= 0,
        NATURE_ADULT	= 1,	// おとな
        NATURE_ACTIVE	= 2,	// やんちゃ
        NATURE_COOL		= 3,	// クール
        NATURE_Laziness	= 4,	// のんびり
        NATURE_CHILDISH	= 5,	// あまえんぼ
        NATURE_QUIET	= 6,	// 無口
    }

    /// <summary>
    /// ミッションの状態
    /// </summary>
    public enum MISSION_STATUS : int
    {
        /// <summary>
        /// The states go forward in numeric order, so a value &gt;= MISSION_STATUS_CLEAR means
        /// cleared, perfect clear included.
        /// </summary>
        MISSION_STATUS_NEW		= 0,	// 未解放
        MISSION_STATUS_OPEN		= 1,	// 解放済
        MISSION_STATUS_CLEAR	= 2,	// クリア
        MISSION_STATUS_PERFECT	= 3,	// パーフェクトクリア
    }

    /// <summary>
    /// ドロップレアリティ
    /// </summary>
    public enum DROP_RARITY : int
    {
        DROP_RARITY_NORMAL	= 1,	// ノーマル
        DROP_RARITY_RARE	= 2,	// レア
        DROP_RARITY_SRARE	= 3,	// Sレア
    }

    /// <summary>
    /// 撃破状態
    /// </summary>
    public enum KILL_STATUS : int
    {
        KILL_STATUS_NONE	= 0,	// なし
        KILL_STATUS_NORMAL	= 1,	// 通常
        KILL_STATUS_KIZUNA	= 2,	// 絆
    }

    /// <summary>
    /// クエスト設定パラメータ
    /// </summary>
    public enum QUEST_SET_PARAM : int
    {
        ADD_KIZUNA_POINT		= 10,	// 絆ポイント加算
        ADD_FOLLOW_KIZUNA_POINT	= 20,	// フォロー絆ポイント加算
    }

    /// <summary>
    /// 更新対象
    /// </summary>
    public enum REFRESH_PARAM : int
    {
        /// <summary>
        /// Values are powers of two (1, 2, 4), so they can be OR-combined as flags. For example,
        /// user plus inventory is 1 | 4 = 5. Any new target needs the next free bit, which is 8.
        /// </summary>
        REFRESH_NONE		= 0,	// なし
        REFRESH_USER		= 1,	// ユーザー
        REFRESH_STAMINA		= 2,	// スタミナ
        REFRESH_INVENTORY	= 4,	// 所持品
    }

    // GENERATE BEGIN

    public const int DELETED_FLG = 1;	// 削除フラグ：1：削除


    /// <summary>
    /// Several of the constants below share the value 0 or 1 but mean different things. Use the
    /// named constant and not the literal, so each use stays clear.
    /// </summary>
    public const int GATSHA_ACTIVE_FLG = 1;	// ガチャ有効
    public const int GATSHA_LINEUP_NO = 0;	// 通常ガチャ
    public const int GATSHA_TICKET_NO = 0;	// 消費
    /// <summary>
    /// This is the largest number of pulls in one gacha draw request.
    /// </summary>
    public const int GATSHA_MAX_COUNT = 10;	// ガチャ最大

    /// <summary>
    /// Skill levels run from 1 up to this value. LINK_EFFECT SKILL_*_LEVEL_1 to _5 have the same
    /// five-step range.
    /// </summary>
    public const int MAX_SKILL_LEVEL = 5;	// スキルレベルの最大値
    public const int MAX_SKILL_SET = 6;	// セットできるスキルの最大個数

    /// <summary>
    /// スキル一覧を取る条件: the count of skill slots that GetUseSubSkillList and kin look through;
    /// SAT_COST looks through every slot.
    /// </summary>
    public enum SupportActionConditionType : int
    {
        SAT_COST = MAX_SKILL_SET,
    }

    public const int API_SUCCESS_FLG = 1;	// API成功フラグ(1:成功)

    /// <summary>
    /// item_kind codes as stored in the server tables. Value 14 and 24 to 29 are not used, so this
    /// enum is not a contiguous range.
    /// </summary>
    public enum ITEM_KIND : int	// item_kind
    {
        ITEM_KIND_NULL = 0,
        ITEM_KIND_GEM = 1,	// ジェム
        ITEM_KIND_STONE = 2,	// ストーン
        ITEM_KIND_MATERIAL = 3,	// 素材
        ITEM_KIND_MAGIC_STONE = 4,	// 魔法石
        ITEM_KIND_TICKET = 5,	// ガチャチケット
        ITEM_KIND_FRIEND = 6,	// フレンドポイント
        ITEM_KIND_ARENA = 7,	// アリーナパス
        ITEM_KIND_BATTLE_MEDAL = 8,	// 武勲章
        ITEM_KIND_STAMINA = 9,	// スタミナ
        ITEM_KIND_PLAYING = 10,	// プレイング
        ITEM_KIND_COIN = 11,	// ゴールド・クリスタルシクル
        ITEM_KIND_COSTUME_PIECE = 12,	// コスチューム欠片
        ITEM_KIND_WEAPON_PIECE = 13,	// 武器欠片
        ITEM_KIND_SPEED_RUN_ONLY = 15,	// スカーレットスタミナ
        ITEM_KIND_SHOP_ONLY = 16,	// ショップ限定
        ITEM_KIND_PRESENT = 17,
        ITEM_KIND_OPEN_KEY = 18,
        ITEM_KIND_UNLOCK_KEY = 19,
        ITEM_KIND_EVENT_POINT = 20,
        ITEM_KIND_STORY_STILL = 21,	// ストーリー中精細
        ITEM_KIND_SPEEDRUN_STILL = 22,	// スカーレットモード中精細
        ITEM_KIND_COSTUME_STILL = 23,	// キャラクター精細

        ITEM_KIND_SELECT_TICKET = 30,    //選択チケット

        ITEM_KIND_NONE = ITEM_KIND_NULL,
        // ガチャの排出種別(マスターIDの種別)
        ITEM_KIND_COSTUME = (int)TYPE.ITEM_TYPE_COSTUME,
        ITEM_KIND_WEAPON = (int)TYPE.ITEM_TYPE_WEAPON,
    }

    public enum GEM : int	// ジェム
    {
        /// <summary>
        /// These are full master IDs and not kinds. They fall in the 70,000,000 range, well above
        /// MASTER_BASE (10,000,000). TOTAL is a derived entry for showing free plus paid, not a
        /// separate item.
        /// </summary>
        ITEM_GEM_FREE = 70100001,	// 無償
        ITEM_GEM_PAY = 70100002,	// 有償
        ITEM_GEM_TOTAL = 70100003,	// 合計
    }

    public enum TREASURE_CHEST_GRADE : int// 宝箱の等級
    {
        GRADE_NORMAL = 0,
        GRADE_SPECIAL = 1,
    }

    /// <summary>
    /// Type numbers tag which master table or payload a record belongs to. 12, 36 to 39 and 41 are
    /// not used. Treat the numbers as wire values.
    /// </summary>
    public enum TYPE : int	// TYPE
    {
        ITEM_TYPE_CHARACTER = 1,	// キャラクター
        ITEM_TYPE_COSTUME = 2,	// コスチューム
        ITEM_TYPE_WEAPON = 3,	// 武器
        ITEM_TYPE_SYMBOL = 4,	// 記章
        ITEM_TYPE_ABILITY = 5,	// アビリティ
        ITEM_TYPE_RARITY = 6,	// レアリティ
        ITEM_TYPE_ITEM = 7,	// 管理番号発行[items]
        ITEM_TYPE_SUBSKILL = 8,	// サブスキル
        ITEM_TYPE_ENEMY = 9,	// 敵
        ITEM_TYPE_GATSHA = 10,	// ガチャ
        ITEM_TYPE_GATSHA_LOT = 11,	// 抽選
        ITEM_TYPE_MISSION_INFO = 13,	// ミッション情報
        ITEM_TYPE_BOOST = 14,	// ブースト
        ITEM_TYPE_PRESENT = 15,	// プレゼント
        ITEM_TYPE_PRESENT_RETURN = 16,	// プレゼント受取結果
        ITEM_TYPE_SHOP = 17,	// ショップ情報
        ITEM_TYPE_SHOP_ITEM = 18,	// ショップ商品情報
        ITEM_TYPE_PACKAGE = 19,	// パッケージ情報
        ITEM_TYPE_LOGIN_BONUS_LIST = 20,	// ログインボーナスリスト
        ITEM_TYPE_ACCESSARY = 21,	// アクセサリー
        ITEM_TYPE_EPISODE = 22,	// エピソード
        ITEM_TYPE_MEMORIA_COST = 23,	// メモリアコスト
        ITEM_TYPE_SYMBOL_EFFECT = 24,	// 記章効果
        ITEM_TYPE_STIL = 25,// 静止画
        ITEM_TYPE_PASSIVE_ACTION = 26,//待機モーション
        ITEM_TYPE_BATTLE_DIALOG = 27,//バトルダイアログ
        ITEM_TYPE_EXCHANGE = 28,//交換所
        ITEM_TYPE_ENEMY_AVATAR = 29,//敵アバター
        ITEM_TYPE_PIECES = 30,   //欠片
        ITEM_TYPE_PACKAGE_TRIGGER = 31,	// パッケージトリガー情報
        ITEM_TYPE_CHARACTER_POSE = 32,// キャラ出現モーション
        ITEM_TYPE_LOGINBONUS = 33,	// ログインボーナス
        ITEM_TYPE_LOGINBONUS_PACKAGE = 34,	// ログインボーナスパッケージ
        ITEM_TYPE_LOGINBONUS_ACHIEVE = 35,	// ログインボーナスアチーブメント
        ITEM_TYPE_EVENT_EPISODE = 40,	// イベントエピソード
        ITEM_TYPE_DUNGEON = 42,	// ダンジョン
        ITEM_TYPE_SUMMON = 43,	// 召喚

        // 同じ種別の別名
        ITEM_TYPE_SKILL = ITEM_TYPE_SUBSKILL,	// スキル
        ITEM_TYPE_MOTION_ATTACK = ITEM_TYPE_SUBSKILL,	// アタックモーション
        ITEM_TYPE_PASSIVE = ITEM_TYPE_PASSIVE_ACTION,	// パッシブスキル
        ITEM_TYPE_ACCESSORY = ITEM_TYPE_ACCESSARY,	// アクセサリー
        ITEM_TYPE_ACCESSORIE = ITEM_TYPE_ACCESSARY,	// アクセサリー
        ITEM_TYPE_SUMMONS = ITEM_TYPE_SUMMON,	// 召喚
        ITEM_TYPE_DEBRIS_ITEM = ITEM_TYPE_PIECES,	// 欠片
        ITEM_TYPE_MATERIAL = ITEM_TYPE_ITEM,	// 素材
        ITEM_TYPE_UNIQUE_CHARACTER = ITEM_TYPE_STIL,	// 静止画(アイテムIDに変換して使う)
        ITEM_TYPE_ENEMY_FACE = ITEM_TYPE_ENEMY_AVATAR,	// エネミーアイコン
        ITEM_TYPE_PRESENT_CHARACTER = ITEM_TYPE_CHARACTER_POSE,	// プレゼントのポーズ
        ITEM_TYPE_LOGIN_ITEM = ITEM_TYPE_LOGINBONUS,	// ログインボーナスアイテム
        ITEM_TYPE_PACKAGE_LIST = ITEM_TYPE_PACKAGE_TRIGGER,	// パッケージリスト
    }

    public enum OPEN_NUM : int// 解放チェック
    {
        OPEN_TYPE_ARENA = 0,	// アリーナ
        OPEN_TYPE_SPEED_RUN = 1,	// スカーレットモード
        OPEN_TYPE_SYMBOL = 2,	// 徽章
    }

    public enum CLIENT_OS : int	// OS
    {
        /// <summary>
        /// These numbers are sent to the server, so 0 stays free and is never a valid OS.
        /// </summary>
        CLIENT_OS_ANDROID = 1,	// 1：ANDROID
        CLIENT_OS_IOS = 2,	// 2:IOS
    }

    public enum CAHIN_BONUS_TARGET : int	// 絆ボーナス対象
    {
        /// <summary>
        /// Codes 0 and 1 both mean undefined, and real targets start at 2. The same reserved 0 and
        /// 1 pattern repeats in the CHAIN_BONUS enums below.
        /// </summary>
        BONUS_TARGET_NONE = 0,	// 未定義
        BONUS_TARGET_REF_NONE = 1,	// 未定義
        BONUS_TARGET_MY = 2,	// 自分(単体)
        BONUS_TARGET_ALL_ALLIES = 3,	// 味方全体
        BONUS_TARGET_ENEMY = 4,	// 敵(単体)
        BONUS_TARGET_ALL_ENEMY = 5,	// 敵全体
    }

    public enum CHAIN_BONUS_LOTTERY : int	// ステータス参照条件
    {
        BONUS_LOTTERY_NONE = 0,	// 未定義
        BONUS_LOTTERY_COND_NONE = 1,	// なし
        BONUS_LOTTERY_ALLY_AVE_HP = 2,	// 味方平均HP
        BONUS_LOTTERY_ALLY_ACTION = 3,	// 味方存命数
    }

    public enum CHAIN_BONUS_LOTTERY_FROM : int	// 参照項目
    {
        BONUS_LOTTERY_FROM_NONE = 0,	// 未定義
        BONUS_LOTTERY_FROM_COND_NONE = 1,	// なし
        /// <summary>
        /// The comparison direction for the referenced value is either at or above (2) or at or
        /// below (3).
        /// </summary>
        BONUS_LOTTERY_FROM_ACOVE = 2,	// 参照項目が~以上
        BONUS_LOTTERY_FROM_FOLLOWING = 3,	// 参照項目以下
    }

    public enum CHAIN_BONUS_PARAM : int	// ステータス参照条件
    {
        BONUS_PARAM_NONE = 0,	// 未定義
        BONUS_PARAM_REF_NONE = 1,	// なし
        BONUS_PARAM_MAX_HP = 2,	// 最大HP
        BONUS_PARAM_HP = 3,	// HP
        BONUS_PARAM_DEC_HP = 4,	// 減少HP
        BONUS_PARAM_ATK = 5,	// 攻撃
        BONUS_PARAM_DEF = 6,	// 防御
        BONUS_PARAM_SPD = 7,	// 列順
        BONUS_PARAM_WT = 8,	// 進行度
        BONUS_PARAM_COURSE_WT = 9,	// 区間進行度
        BONUS_PARAM_ASC_ORDER = 10,	// 現在に近い順
        BONUS_PARAM_DES_ORDER = 11,	// 現在から遠い順
        BONUS_PARAM_DEAD_NUM = 12,	// 戦闘不能数
        BONUS_PARAM_ALIVE_NUM = 13,	// 存命数
    }

    public enum CHAIN_BONUS_TYPE : int	// 絆ボーナス効果
    {
        BONUS_TYPE_STONE = 1,	// エール石ボーナス
        BONUS_TYPE_KIZUNA = 2,	// 友情ポイントボーナス
        BONUS_TYPE_SPEEDRUN = 3,	// スカーレットモードボーナス
        BONUS_TYPE_HP = 4,	// HP上昇
        BONUS_TYPE_ATK = 5,	// 攻撃力上昇
        BONUS_TYPE_DEF = 6,	// 防御力上昇
    }

    public enum MISSION_CATEGORY : int	// ミッションカテゴリ
    {
        MISSION_CATEGORY_NORMAL = 0,	// ノーマル
        MISSION_CATEGORY_EVENT = 1,	// イベント
        MISSION_CATEGORY_ADVENT = 2,	// 降臨
        MISSION_CATEGORY_SPEEDRUN = 3,	// ルート配信
    }
    public enum MISSION_EVENT_TYPE : int
    {
        NORMAL = 0,
        POINT = 1,
        POINT_REWARD_NONE = 2,
    }

    // merchandise_type
    public enum SHOP_EVENT_TYPE : int	// 商品特殊条件
    {
        SHOP_EVENT_TYPE_NON = 0,	// 通常
        SHOP_EVENT_TYPE_SALE = 1,	// セール
        SHOP_EVENT_TYPE_EVENT = 2,	// イベント
        SHOP_EVENT_TYPE_LIMIT = 3,	// 制限あり
        SHOP_EVENT_TYPE_TRIGGER = 4,	// 開放条件あり
        SHOP_EVENT_TYPE_PAYMENT = 5,	// 課金限定
    }

    public enum SHOP_ONLY_TYPE : int	// ショップ限定商品条件
    {
        SHOP_ONLY_STAMINA_RECOVERY = 1,	// スタミナ回復アイテム
        SHOP_ONLY_BATTLE_RECOVERY = 2,	// バトル中回復アイテム
        SHOP_ONLY_WEAPON_UPDATE = 3,	// 武器強化アイテム
        SHOP_ONLY_COSTUME_UPDATE = 4,	// キャラ強化アイテム
        SHOP_ONLY_STILL = 5,	// キャラ画像記念アイテム
    }

    public enum TRIGGER_TYPE : int	// 条件タイプ
    {
        /// <summary>
        /// These are full master IDs, not small codes, and must match server records exactly.
        /// </summary>
        SHOP_TRIGGER_BEGINNER = 310000001,	// ビギナーのお楽しみ
        SHOP_TRIGGER_NEW_BEGINNER = 310000002,	// 新規ユーザー向け
    }

    // purchase
    public enum PAYMENT_END_STATUS : int // ステータス
    {
        /// <summary>
        /// Outcome of a finished purchase as sent back by the server. Any nonzero value means the
        /// grant did not finish normally.
        /// </summary>
        PAYMENT_END_STATUS_NORMAL = 0,	// 正常
        PAYMENT_END_STATUS_CANCEL = 1,	// キャンセル
        PAYMENT_END_STATUS_ADD_DOUBLE = 2,	// ダブル付与
        PAYMENT_END_STATUS_RECEIPT_ERR = 3,	// receiptチェックエラー
        PAYMENT_END_STATUS_RECEIPT_SAVE_ERR = 4,	// receipt保存エラー
        PAYMENT_END_STATUS_ITEM_ADD_FAILED = 5,	// アイテム付与失敗
    }

    public enum PAYMENT_STATUS : int
    {
        /// <summary>
        /// Lifecycle order is START, then LOADING, then END. A purchase should only move forward
        /// through these states.
        /// </summary>
        PAYMENT_STATUS_START = 0,	// 未処理
        PAYMENT_STATUS_LOADING = 1,	// 処理中
        PAYMENT_STATUS_END = 2,	// 処理済み
    }

    public enum PAYMENT_ERROR : int // エラー種別
    {
        /// <summary>
        /// These are server error codes in the 10000s range that the purchase flow compares
        /// against. They are not enum indices, and their values must match the server.
        /// </summary>
        PAYMENT_ERROR_LIMIT_TYPE = 10022,	// 不正な課金タイプ
        PAYMENT_ERROR_ITEM_ALREADY_GRANTED = 10030,	// アイテム付与済み
        PAYMENT_ERROR_RECEIPT_CHECK = 10031,	// receiptチェックエラー
        PAYMENT_ERROR_RECEIPT_SAVE = 10032,	// receipt保存エラー
        PAYMENT_ERROR_ADD_ITEM = 10033,	// アイテム付与失敗
        PAYMENT_ERROR_REGIST_LOG = 10034,	// ログ登録失敗
        PAYMENT_ERROR_NON_SALE_ID = 10035,	// 商品の特定に失敗
        PAYMENT_ERROR_NON_PAYMENT_LOG_ID = 10036,	// 購入ログの特定に失敗
        PAYMENT_ERROR_NON_TRANSACTION_ID = 10037,	// トランザクションの特定に失敗
        PAYMENT_ERROR_NON_PRODUCT_ID = 10038,	// プロダクトの特定に失敗
    }

    public enum MEMORIA_STATUS : int	// 所持状態
    {
        /// <summary>
        /// Status 4 and 5 are the main-slot counterparts of USE (1) and LOCK (2). A lock check has
        /// to accept both 2 and 5.
        /// </summary>
        MEMORIA_STATUS_EMPTY = 0,	// 空きスロット
        MEMORIA_STATUS_USE = 1,	// 使用中
        MEMORIA_STATUS_LOCK = 2,	// ロック中
        MEMORIA_STATUS_NEW = 3,	// 新規取得
        MEMORIA_STATUS_MAIN = 4,	// 使用中(メインメモリア)
        MEMORIA_STATUS_MAIN_LOCK = 5,	// ロック中(メインメモリア)
        MEMORIA_STATUS_VIEW_NEW = 6,//visit new
        MEMORIA_STATUS_FIRST_GET = 7,//first time
    }

    public enum EquipStatus : int	// 装備の所持状態
    {
        NEW = (int)MEMORIA_STATUS.MEMORIA_STATUS_NEW,	// 新規取得
    }

    public enum SIDE_ICON_TYPE : int	// icon_side_type
    {
        SIDE_ICON_NONE = 0,	// なし
        SIDE_ICON_BROAD_CAST = 1,	// 	放送違和感
        SIDE_ICON_PACKGE = 2,	// 	パケ違和感
        SIDE_ICON_NEWS = 3,	// ニュース
        SIDE_ICON_TROPHY = 4,	// トロフィー
        SIDE_ICON_GIFT = 5,	// ギフト
    }

    public enum EX_SKILL_TYPE : int	// 記章タイプ
    {
        EX_SKILL_TYPE_ADD_DROP = 1,	// ドロップ増加
    }

    public enum SYMBOL_PARAM_NUM : int	// 記章効果ステータス種別
    {
        SYMBOL_MAX_HP = 0,	// HP
        SYMBOL_ATTACK = 1,	// APT
        SYMBOL_DEFENSE = 2,	// DEF
        SYMBOL_SPEED = 3,	// SPD
        SYMBOL_CRITICAL = 4,	// クリティカルダメージ
        SYMBOL_CRITICAL_RATE = 5,	// クリティカル率
        SYMBOL_PENETRATION = 6,	// 貫通
        SYMBOL_GUARD_RATE = 7,	// ガード軽減量
    }

    public enum LINK_EFFECT_DATA_TYPE : int	// リンク効果データ種別
    {
        ICON_WEAPON = 1,	// 武器アイコン
        ICON_SUB_WEAPON = 2,	// サブ武器アイコン
        ICON_COSTUME = 3,	// コスチュームアイコン
        ICON_SUB_COSTUME = 4,	// サブコスチュームアイコン
        HP = 5,	// HP
        ATTACK = 6,	// 攻撃
        DEFENSE = 7,	// 防御
        SPEED = 8,	// 素早さ
        CRITICAL_RATE = 9,	// クリティカル率
        CRITICAL_POWER = 10,	// クリティカル威力
        /// <summary>
        /// Two ID ranges: 2xxxx for costume and 3xxxx for weapon skills. The last digit is the
        /// skill level, 1 to 5, and 0 marks a limit break. For example, 30003 is weapon skill level
        /// 3.
        /// </summary>
        SKILL_WEAPON_LIMIT_BREAK = 30000,	// 武器スキル限界突破
        SKILL_WEAPON_LEVEL_1 = 30001,
        SKILL_WEAPON_LEVEL_2 = 30002,
        SKILL_WEAPON_LEVEL_3 = 30003,
        SKILL_WEAPON_LEVEL_4 = 30004,
        SKILL_WEAPON_LEVEL_5 = 30005,
        SKILL_COSTUME_LIMIT_BREAK = 20000,	// コスチュームスキル限界突破
        SKILL_COSTUME_LEVEL_1 = 20001,
        SKILL_COSTUME_LEVEL_2 = 20002,
        SKILL_COSTUME_LEVEL_3 = 20003,
        SKILL_COSTUME_LEVEL_4 = 20004,
        SKILL_COSTUME_LEVEL_5 = 20005,
    }

    public enum BOOST_TYPE : int	// ブースト種類
    {
        BOOST_COIN = 1,	// ゴールドブースト
        BOOST_STRENGTH_STONE = 2,	// ストーンブースト
        BOOST_EXP = 3,	// 経験値ブースト
        BOOST_HALF_STAMINA = 4,	// スタミナ半減ブースト
        BOOST_FREE_STAMINA = 5,	// スタミナ0消費ブースト
        BOOST_DROP = 6,	// ドロップブースト
        BOOST_RARE_DROP = 7,	// 激レアドロップブースト
        BOOST_GAGE = 8,	// ゲージ描画ブースト
        BOOST_SPEEDRUN_POINT = 9,	// スカーレットポイント
    }

    public enum STAMINA_TYPE : int	// スタミナ消費条件
    {
        STAMINA_TYPE_MISSION = 0,	// ミッション
        STAMINA_TYPE_ARENA = 1,	// アリーナ
    }

    // tutorial_flag
    public enum TUTORIAL_FLAG : int
    {
        /// <summary>
        /// Tutorial steps go forward in numeric order. A stored flag &gt;= a step means that step
        /// is done, and TUTORIAL_FLAG_END (13) means the whole tutorial is complete.
        /// </summary>
        TUTORIAL_FLAG_START = 0,	//チュートリアル開始
        TUTORIAL_FLAG_ASK_PRELOAD_01 = 1,	// 事前ダウンロード確認1
        TUTORIAL_FLAG_PRELOAD_01 = 2,	// 事前ダウンロード1
        TUTORIAL_FLAG_ADV_01 = 3,	// ストーリー1
        TUTORIAL_FLAG_BATTLE_01 = 4,	// バトル1
        TUTORIAL_FLAG_ADV_02 = 5,	// ストーリー2
        TUTORIAL_FLAG_COSTUME_GASHA = 6,	// コスチュームガチャ
        TUTORIAL_FLAG_WEAPON_GASHA = 7,	// 武器ガチャ
        TUTORIAL_FLAG_TEAM = 8,	//チームチュートリアル
        TUTORIAL_FLAG_BATTLE_02 = 9,	// バトル2
        TUTORIAL_FLAG_ADV_03 = 10,	// ストーリー3
        TUTORIAL_FLAG_ASK_PRELOAD_02 = 11,	// 事前ダウンロード確認2
        TUTORIAL_FLAG_PRELOAD_02 = 12,	// 事前ダウンロード2
        TUTORIAL_FLAG_END = 13,	//チュートリアル終了
        TUTORIAL_FLAG_INTRODUCTION_END = TUTORIAL_FLAG_END,	// 新人チュートリアルの終わり
    }

    /// <summary>
    /// 進化アイテムテーブルのID
    /// </summary>
    public const int EVOLUTION_COSTUME = 20001; //強化クリスタルID
    public const int EVOLUTION_WEAPON_FIRE = 30001; //火進化石ID
    public const int EVOLUTION_WEAPON_WATER = 30002; //水進化石ID
    public const int EVOLUTION_WEAPON_WIND = 30003; //風進化石ID
    public const int EVOLUTION_WEAPON_SHINE = 30004; //光進化石ID
    public const int EVOLUTION_WEAPON_DARK = 30005; //闇進化石ID
    public const int StrengthenStoneID = 70200001; //強化ストーンID

    public enum AUTO_SKILL_AREA : int	// オートスキル適用範囲
    {
        AUTO_SKILL_AREA_NONE = 0,//未設定
        AUTO_SKILL_AREA_ALL = 1,//全て
        AUTO_SKILL_AREA_MISSION = 2,//ミッション
        AUTO_SKILL_AREA_SPEEDRUN = 3,//スカーレットモード
        AUTO_SKILL_AREA_ARENA = 4,//アリーナ
    }

    public enum AUTO_SKILL_TARGET_TYPE : int	// スキル対象タイプ
    {
        AUTO_SKILL_TARGET_TYPE_NONE = 0,//未設定
        AUTO_SKILL_TARGET_TYPE_TRAGET_NONE = 1,//ターゲット未設定
        /// <summary>
        /// The hundreds digit names the group: 1xx weapon type, 2xx element, 3xx all allies, 4xx
        /// self, 5xx self attack events, 6xx enemies. Within 1xx and 2xx, the units digit follows
        /// the weapon and element orders.
        /// </summary>
        AUTO_SKILL_TARGET_TYPE_ALLY_LSWORD = 101,//大剣使い
        AUTO_SKILL_TARGET_TYPE_ALLY_KATANA = 102,//刀使い
        AUTO_SKILL_TARGET_TYPE_ALLY_SPEAR = 103,//槍使い
        AUTO_SKILL_TARGET_TYPE_ALLY_HAMMER = 104,//槌使い
        AUTO_SKILL_TARGET_TYPE_ALLY_KNUCKLE = 105,//鈍器使い
        AUTO_SKILL_TARGET_TYPE_ALLY_TWO_HANDGUN = 106,//銃使い
        AUTO_SKILL_TARGET_TYPE_ALLY_FIRE = 201,//火属性
        AUTO_SKILL_TARGET_TYPE_ALLY_WATER = 202,//水属性
        AUTO_SKILL_TARGET_TYPE_ALLY_WIND = 203,//風属性
        AUTO_SKILL_TARGET_TYPE_ALLY_SHINE = 204,//光属性
        AUTO_SKILL_TARGET_TYPE_ALLY_DARK = 205,//闇属性
        AUTO_SKILL_TARGET_TYPE_ALL_ALLIES = 301,//味方全体
        AUTO_SKILL_TARGET_TYPE_OWN = 401,//自分
        AUTO_SKILL_TARGET_TYPE_OWN_ATTACKED = 501,//自分が攻撃する時
        AUTO_SKILL_TARGET_TYPE_OWN_WAS_ATTACKED = 502,//自分に攻撃があった時
        AUTO_SKILL_TARGET_TYPE_ALL_ENEMY = 601,//敵全体
    }

    public enum AUTO_SKILL_TRIGGER : int	// スキル発動条件
    {
        AUTO_SKILL_TRIGGER_NONE = 0,//未設定
        AUTO_SKILL_TRIGGER_COND_NONE = 1,//条件なし

        /// <summary>
        /// 1xx triggers check a state, such as HP or head counts. 2xx triggers fire on events
        /// during the battle.
        /// </summary>
        AUTO_SKILL_TRIGGER_HP_FOLLOWING = 101,//HPが以下のとき
        AUTO_SKILL_TRIGGER_HP_ABOVE = 102,//HPが以上のとき
        AUTO_SKILL_TRIGGER_ALLY_NUM = 103,//味方生存数
        AUTO_SKILL_TRIGGER_ALLY_DEAD_NUM = 104,//味方死亡数
        AUTO_SKILL_TRIGGER_ENEMY_NUM = 105,//敵生存数
        AUTO_SKILL_TRIGGER_ENEMY_DEAD_NUM = 106,//敵死亡数

        AUTO_SKILL_TRIGGER_ACTION_NUM = 201,//行動回数
        AUTO_SKILL_TRIGGER_REAR_DAMAGE = 202,//後列チェインバフ発動時
        AUTO_SKILL_TRIGGER_EVERY_DAMAGE = 203,//ダメージを受けた時
        AUTO_SKILL_TRIGGER_IS_DEAD = 204,//戦闘不能になった時
        AUTO_SKILL_TRIGGER_EVERY_ALLY_DEAD = 205,//味方死亡した時
        AUTO_SKILL_TRIGGER_EVERY_ENEMY_DEAD = 206,//敵死亡した時
        AUTO_SKILL_TRIGGER_THIS_ATTACK = 207,//このスキル攻撃が実施された時
        AUTO_SKILL_TRIGGER_BATTLE_START = 208,//戦闘開始時
    }

    public enum AUTO_SKILL_TARGET : int	// 発動条件
    {
        AUTO_SKILL_TARGET_NONE = 0,//未設定
        AUTO_SKILL_TARGET_AND = 1,//AND
        AUTO_SKILL_TARGET_OR = 2,//OR
    }

    public enum AUTO_SKILL_KIND : int	// 効果種別
    {
        AUTO_SKILL_KIND_NONE = 0,
        /// <summary>
        /// The leading digits group effects: 1 is a flat stat, 2 is a team total, 3 is wait time, 4
        /// is element damage cut, 5 is resistances, 6 is turn-based effects, and 7 and up are other
        /// effects. Within the 5xxxx and 6xxxx groups, the middle digits match the same effect
        /// family, for example 50701 and 60701 are both poison.
        /// </summary>
        AUTO_SKILL_KIND_HP = 10001,
        AUTO_SKILL_KIND_ATK = 10002,
        AUTO_SKILL_KIND_DEF = 10003,
        AUTO_SKILL_KIND_SPD = 10004,
        AUTO_SKILL_KIND_CRITICAL_RATE = 10005,
        AUTO_SKILL_KIND_CRITICAL_POWER = 10006,

        AUTO_SKILL_KIND_TOTAL_ATK = 20001,
        AUTO_SKILL_KIND_TOTAL_DEF = 20002,
        AUTO_SKILL_KIND_TOTAL_SPD = 20003,
        AUTO_SKILL_KIND_TOTAL_CRITICAL_RATE = 20004,
        AUTO_SKILL_KIND_TOTAL_CRITICAL_POWER = 20005,

        AUTO_SKILL_KIND_DEC_BASE_WT = 30001,

        AUTO_SKILL_KIND_DEC_ELEMENT_FIRE = 40001,
        AUTO_SKILL_KIND_DEC_ELEMENT_WATER = 40002,
        AUTO_SKILL_KIND_DEC_ELEMENT_WIND = 40003,
        AUTO_SKILL_KIND_DEC_ELEMENT_SHINE = 40004,
        AUTO_SKILL_KIND_DEC_ELEMENT_DARK = 40005,

        AUTO_SKILL_KIND_RESIST_ATK = 50112,
        AUTO_SKILL_KIND_RESIST_DEF = 50122,
        AUTO_SKILL_KIND_RESIST_SLOW = 50132,
        AUTO_SKILL_KIND_RESIST_CRITICAL_RATE = 50142,
        AUTO_SKILL_KIND_RESIST_CRITICAL_POWER = 50152,

        AUTO_SKILL_KIND_RESIST_GIVEN_DAMAGE = 50212,
        AUTO_SKILL_KIND_RESIST_DAMAGE = 50221,
        AUTO_SKILL_KIND_RESIST_INC_CRITICAL_RATE = 50231,

        AUTO_SKILL_KIND_RESIST_MISS = 50301,
        AUTO_SKILL_KIND_RESIST_GUARD = 50305,

        AUTO_SKILL_KIND_RESIST_RECOVERY = 50402,
        AUTO_SKILL_KIND_RESIST_RESUSCITATION = 50404,

        AUTO_SKILL_KIND_RESIST_WEEK = 50501,
        AUTO_SKILL_KIND_RESIST_ADD_BUFF = 50502,

        AUTO_SKILL_KIND_RESIST_WAIT_TIME = 50601,

        AUTO_SKILL_KIND_RESIST_POISON = 50701,
        AUTO_SKILL_KIND_RESIST_BURN = 50702,
        AUTO_SKILL_KIND_RESIST_BOMB = 50703,
        AUTO_SKILL_KIND_RESIST_DEATH = 50704,
        AUTO_SKILL_KIND_RESIST_DEATH_COUNT = 50705,

        AUTO_SKILL_KIND_RESIST_PROVOCATION = 50801,
        AUTO_SKILL_KIND_RESIST_SILENCE = 50802,
        AUTO_SKILL_KIND_RESIST_CHAOS = 50803,
        AUTO_SKILL_KIND_RESIST_CHARM = 50804,

        AUTO_SKILL_KIND_RESIST_STUN = 50901,
        AUTO_SKILL_KIND_RESIST_SLEEP = 50902,
        AUTO_SKILL_KIND_RESIST_CURSE = 50903,
        AUTO_SKILL_KIND_RESIST_FROZEN = 50904,

        AUTO_SKILL_KIND_RESIST_AUTO_SKILL = 51001,

        AUTO_SKILL_KIND_RESIST_CAPTURE_BUFF = 51101,
        AUTO_SKILL_KIND_RESIST_SMEAR_DEBUFF = 51102,

        AUTO_SKILL_KIND_RESIST_BOMB_INIT = 51201,

        AUTO_SKILL_KIND_RESIST_ALL_DEBUFF = 59902,

        AUTO_SKILL_KIND_ATK_TURN = 60111,
        AUTO_SKILL_KIND_DEC_ATK_TURN = 60112,

        AUTO_SKILL_KIND_DEF_TURN = 60121,
        AUTO_SKILL_KIND_DEC_DEF_TURN = 60122,

        AUTO_SKILL_KIND_SPE_TURN = 60131,
        AUTO_SKILL_KIND_DEC_SPE_TURN = 60132,

        AUTO_SKILL_KIND_CRITICAL_RATE_TURN = 60141,
        AUTO_SKILL_KIND_DEC_CRITICAL_RATE_TURN = 60142,

        AUTO_SKILL_KIND_CRITICAL_POWER_TURN = 60151,
        AUTO_SKILL_KIND_DEC_CRITICAL_POWER_TURN = 60152,

        AUTO_SKILL_KIND_GIVEN_DAMAGE_TURN = 60211,
        AUTO_SKILL_KIND_DEC_GIVEN_DAMAGE_TURN = 60212,

        AUTO_SKILL_KIND_DEC_DAMAGE_TURN = 60221,
        AUTO_SKILL_KIND_DAMAGE_TURN_RATE = 60222,

        AUTO_SKILL_KIND_INV_CRITICAL_RATE_TURN = 60231,
        AUTO_SKILL_KIND_CRITICAL_RATE_TURN_RATE = 60232,

        AUTO_SKILL_KIND_MISS_TURN_RATE = 60301,
        AUTO_SKILL_KIND_DAMAGE_INV_TURN = 60302,
        AUTO_SKILL_KIND_SHELD_TURN = 60303,
        AUTO_SKILL_KIND_GUARD_TURN = 60304,
        AUTO_SKILL_KIND_INV_GUARD_TURN_RATE = 60305,
        AUTO_SKILL_KIND_GUTS_TURN = 60306,

        AUTO_SKILL_KIND_AUTO_RECOVERY_ADD_TURN = 60401,
        AUTO_SKILL_KIND_INV_RECOVERY_TURN_RATE = 60402,
        AUTO_SKILL_KIND_RESTORATION_ADD_TURN = 60403,
        AUTO_SKILL_KIND_INV_RESUSCITATION_TURN_RATE = 60404,

        AUTO_SKILL_KIND_INV_WEEK_TURN_RATE = 60501,
        AUTO_SKILL_KIND_INV_ADD_BUFF_TURN_RATE = 60502,
        AUTO_SKILL_KIND_INV_DEBUFF_ADD_TURN = 60503,

        AUTO_SKILL_KIND_POISON_TURN_RATE = 60701,
        AUTO_SKILL_KIND_BURN_TURN_RATE = 60702,
        AUTO_SKILL_KIND_BOMB_TURN_RATE = 60703,
        AUTO_SKILL_KIND_DEATH_COUNT_TURN_RATE = 60705,
        AUTO_SKILL_KIND_COUNTER_RATE = 60706,
        AUTO_SKILL_KIND_DAMAGE_REFLECTION_RATE = 60707,

        AUTO_SKILL_KIND_PROVOCATION_TURN_RATE = 60801,
        AUTO_SKILL_KIND_SILENCE_TURN_RATE = 60802,
        AUTO_SKILL_KIND_CHAOS_TURN_RATE = 60803,
        AUTO_SKILL_KIND_CHARM_TURN_RATE = 60804,

        AUTO_SKILL_KIND_STUN_TURN_RATE = 60901,
        AUTO_SKILL_KIND_SLEEP_TURN_RATE = 60902,
        AUTO_SKILL_KIND_CURSE_TURN_RATE = 60903,
        AUTO_SKILL_KIND_FROZEN_TURN_RATE = 60904,

        AUTO_SKILL_KIND_INV_AUTO_SKILL_TURN_RATE = 61001,

        AUTO_SKILL_KIND_RECOVERY_AMOUNT = 70001,
        AUTO_SKILL_KIND_STATE_CHANGE_SUCCESS_RATE = 70002,

        AUTO_SKILL_KIND_STONE = 80001,
        AUTO_SKILL_KIND_DROP = 80002,

        AUTO_SKILL_KIND_DEC_TURN = 90001,

        AUTO_SKILL_KIND_DEC_DAMAGE = 100001,
        AUTO_SKILL_KIND_DEC_DAMAGE_KILLER = 110001
    }

    // login
    public enum LAUNCHER_NUM : int	// ランチャー
    {
        LAUNCHER_MEMBER = 0,	// メンバー
        LAUNCHER_GATSHA = 1,	// ガチャ
        LAUNCHER_MEMORIA = 2,	// メモリア
        LAUNCHER_ARENA = 3,	// アリーナ
        LAUNCHER_MISSION = 4,	// スカーレットモード
        LAUNCHER_GIFT = 5,	// プレゼント
        LAUNCHER_CHALLENGE = 6,	// チャレンジ
        LAUNCHER_SHOP = 7,	// ショップ
        LAUNCHER_MISSION_SCHEDULE = 8   // ルート配信
    }

    /// <summary>
    /// Badge values that are zero or below are fixed markers. A positive value can then be shown as
    /// a count on the launcher badge.
    /// </summary>
    public const int LAUNCHER_BADGE_NONE = 0;	// バッジなし
    public const int LAUNCHER_BADGE_EXCLAMATION = -1;	// ！バッジ
    public const int LAUNCHER_BADGE_NEW = -2;	// NEWバッジ
    public const int LAUNCHER_BADGE_POPUP = -10;	// ポップアップ

    // loginbonus
    public enum LOGINBONUS_TYPE : int	// ログインボーナス種別
    {
        LOGINBONUS_TYPE_MONTH = 1,	// 月間
        LOGINBONUS_TYPE_EXTRA = 2,	// 追加
        LOGINBONUS_TYPE_MANAGE = 3,	// 管理
        LOGINBONUS_TYPE_MESSAGE = 4,	// メッセージ
    }

    public enum LOGINBONUS_REPEAT_TYPE : int	// 繰り返し
    {
        LOGINBONUS_NO_REPEAT = 0,	// 繰り返しなし
        LOGINBONUS_REPEAT = 1,	// 繰り返しあり
    }

    public enum LOGINBONUS_END_FLG : int	// 終了フラグ
    {
        LOGINBONUS_END_FLAG_ACTIVE = 0,	// 有効
        LOGINBONUS_END_FLAG_END = 1,	// 終了
    }

    public enum LOGINBONUS_VIEW_FLG : int	// 表示フラグ
    {
        LOGINBONUS_VIEW_FLAG_OFF = 0,	// 非表示
        LOGINBONUS_VIEW_FLAG_ON = 1,	// 表示
    }

    public enum LOGINBONUS_ACHIEVE_TYPE : int	// アチーブメント種別
    {
        LOGINBONUS_POWERUP = 1,	// 強化
        LOGINBONUS_EVOLUTION = 2,	// 進化
    }

    public enum LOGINBONUS_GIFT : int	// プレゼント
    {
        /// <summary>
        /// This is a number of days, the receive limit for login bonus gifts.
        /// </summary>
        LOGINBONUS_GIFT_DEADLINE = 30,	// 受取期限
    }

    // gacha
    public enum LOTTERY_TYPE : int	// 抽選種別
    {
        /// <summary>
        /// TICKET (4) and EVENT (5) have the same comment in the source but are separate codes.
        /// Tell them apart by value.
        /// </summary>
        LOTTERY_TYPE_STANDING_RARE = 1,	// スタンダードガチャ-レア被り排除
        LOTTERY_TYPE_STANDING_KIZUNA = 2,	// スタンダードガチャ-絆レベル被り
        LOTTERY_TYPE_TUTORIAL = 3,	// チュートリアル
        LOTTERY_TYPE_TICKET = 4,	// ショップ限定ガチャ
        LOTTERY_TYPE_EVENT = 5,	// ショップ限定ガチャ
        LOTTERY_TYPE_BOX = 6,	// ボックスガチャ
        LOTTERY_TYPE_STEP_UP = 7,	// ステップガチャ
    }

    //チャレンジ
    //課題対象IDマスター　target_mastertable
    public enum CHALLENGE_TARGET : int
    {
        CHALLENGE_TARGET_USER_RANK = 1,//ランク
        CHALLENGE_TARGET_COSTUME_RARITY = 2,//キャラレアリティ
        CHALLENGE_TARGET_WEAPON_RARITY = 3,//武器レアリティ
        CHALLENGE_TARGET_SYMBOL_RARITY = 4,//記章レアリティ
        CHALLENGE_TARGET_POWERUP_COSTUME = 5,//キャラ強化
        CHALLENGE_TARGET_POWERUP_WEAPON = 6,//武器強化
        CHALLENGE_TARGET_POWERUP_SYMBOL = 7,//記章強化
        CHALLENGE_TARGET_COSTUME_LEVEL = 8,//キャラレベル
        CHALLENGE_TARGET_WEAPON_LEVEL = 9,//武器レベル
        CHALLENGE_TARGET_SYMBOL_LEVEL = 10,//記章レベル
        CHALLENGE_TARGET_AROUSAL_COSTUME = 11,//キャラ覚醒
        CHALLENGE_TARGET_AROUSAL_WEAPON = 12,//武器覚醒
        CHALLENGE_TARGET_COIN = 13,//ゴールド
        CHALLENGE_TARGET_GET_COSTUME = 14,//キャラ獲得
        CHALLENGE_TARGET_GET_WEAPON = 15,//武器獲得
        CHALLENGE_TARGET_GET_SYMBOL = 16,//記章獲得
        CHALLENGE_TARGET_EVOLUTION_COSTUME = 17,//キャラ進化
        CHALLENGE_TARGET_EVOLUTION_WEAPON = 18,//武器進化
        CHALLENGE_TARGET_EVOLUTION_SYMBOL = 19,//記章進化
        /// <summary>
        /// Several codes here were renamed while keeping their numbers, as the notes show. The
        /// number is what is stored, so never reuse a value for a new meaning.
        /// </summary>
        CHALLENGE_TARGET_NODEAD = 20,//全滅しない ※「ダンジョンミッションクリア」→「全滅しない」と名称変更
        CHALLENGE_TARGET_ARENA_BATTLE = 21,//アリーナ出場
        CHALLENGE_TARGET_ARENA_WIN = 22,//アリーナ ※「アリーナ出場」→「アリーナ」と名称変更
        CHALLENGE_TARGET_ONE_DAMAGE = 23,//ダメージ ※「1回ダメージ」→「ダメージ」と名称変更
        CHALLENGE_TARGET_TOTAL_DAMAGE = 24,//トータルダメージ
        CHALLENGE_TARGET_ONE_HIT = 25,//コンボ ※「1回コンボ」→「コンボ」と名称変更
        CHALLENGE_TARGET_TOTAL_HIT = 26,//トータルコンボ
        CHALLENGE_TARGET_OVER_KILL = 27,//一度に2体以上撃破する
        CHALLENGE_TARGET_INTIMACY = 28,//キャラ親密登録
        CHALLENGE_TARGET_KIZUNA_COUNT = 29,//親密度を上げる
        CHALLENGE_TARGET_TUTORIAL = 30,//チュートリアル ※本日のおすすめ専用
        CHALLENGE_TARGET_SEND_PRESENT = 31,//おうえんポイント
        CHALLENGE_TARGET_RARE_GACHA = 32,//装備ガチャTypeA 累積点数
        CHALLENGE_TARGET_USE_STAMINA = 33,//スタミナを使う
        CHALLENGE_TARGET_GACHA = 34,//装備ガチャTypeA
        CHALLENGE_BORROW_FOLLOWER = 35,//フォロワー借りる
        CHALLENGE_TARGET_ARENA_BOSS_BATTLE_WIN = 36,//デイリー専用
        CHALLENGE_TARGET_ALL_DAYLY_CLEAR = 37,//全てのデイリー課題消化
        CHALLENGE_TARGET_CLEAR_MISSION = 38,//任意クエストをクリアする
        CHALLENGE_TARGET_INTIMACY_MAX = 39,//好感度が99に到達する
        CHALLENGE_TARGET_DO_MISSION = 40,//デイリー課題Aを進行する
        CHALLENGE_TARGET_SKILLUP_WEAPON = 41,//武器機能強化する
        CHALLENGE_TARGET_SKILLUP_COSTUME = 42,//キャラ機能強化する
        CHALLENGE_TARGET_MAX_WEAPON = 43,//武器進化種類
        CHALLENGE_TARGET_MAX_COSTUME = 44,//キャラクター進化種類
        CHALLENGE_TARGET_STRENGTH_STONE = 45,//エール石消費
        CHALLENGE_TARGET_TOTAL_LOGIN = 46,//累積ログイン
        CHALLENGE_TARGET_CONTINUE_LOGIN = 47,//期間限定連続ログイン

        CHALLENGE_TARGET_EVO_RARE_2 = 48,//★2以上進化
        CHALLENGE_TARGET_EVO_RARE_3 = 49,//★3以上進化
        CHALLENGE_TARGET_EVO_RARE_4 = 50,//★4以上進化
        CHALLENGE_TARGET_EVO_RARE_5 = 51,//★5以上進化
        CHALLENGE_TARGET_EVO_RARE_6 = 52,//★6以上進化

        CHALLENGE_TARGET_ATEAM_ID = 53,//指定チーム編成

        CHALLENGE_TARGET_DAILY_DO_MISSION = 54,//本日ダンジョン出撃
        CHALLENGE_TARGET_DAILY_BORROW_FOLLOWER = 55,//本日借り
        CHALLENGE_TARGET_DAILY_GACHA = 56,//本日装備ガチャ
        CHALLENGE_TARGET_DAILY_POWERUP_WEAPON = 57,//本日☆5武器強化素材使用
        CHALLENGE_TARGET_DAILY_POWERUP_COSTUME = 58,//本日☆5キャラ強化
        CHALLENGE_TARGET_DAILY_POWERUP_SYMBOL = 59,//本日☆5★紋章強化素材投稿
        CHALLENGE_TARGET_DAILY_ARENA_BATTLE = 60,//本日挑戦権利
    }

    //課題タイプ番号　target_mastertable
    public enum CHALLENGE_TYPE : int
    {
        CHALLENGE_TYPE_DAILY = 1,//デイリー課題
        CHALLENGE_TYPE_EVENT = 2,//イベント課題
        CHALLENGE_TYPE_STORY = 3,//ストーリー課題
        CHALLENGE_TYPE_SPEEDRUN = 4//スカーレットモード課題
    }

    //ステータス番号
    public enum CHALLENGE_STATUS : int
    {
        /// <summary>
        /// Statuses move forward from 0 to 5. GOT_REWARD (5) means the reward has been taken, and
        /// NEW_CLEAR and CLEAR both mean done but not yet collected.
        /// </summary>
        CHALLENGE_CLEAN = 0,//作成
        CHALLENGE_SHOWN = 1,//未達成(レアリティ問題なし)
        CHALLENGE_GOING = 2,//進行中
        CHALLENGE_NEW_CLEAR = 3,//未受取(レアリティ問題あり、余りスロット有り)
        CHALLENGE_CLEAR = 4,//未入手(余りスロット無し)
        CHALLENGE_GOT_REWARD = 5,//入手する報酬
    }

    public enum USER_PARTY : int	// パーティー種別
    {
        /// <summary>
        /// The thousands digit gives the mode: 1 main, 2 speedrun, 3 arena. Speedrun party slots
        /// are 2001 to 2003.
        /// </summary>
        PARTY_MAIN = 1000,
        PARTY_SPEEDRUN_1 = 2001,
        PARTY_SPEEDRUN_2 = 2002,
        PARTY_SPEEDRUN_3 = 2003,
        PARTY_ARENA_ATTACK = 3000,
        PARTY_ARENA_DEFENSE = 3001,
    }

    /// <summary>
    /// スカーレットモードショップ
    /// </summary>
    public enum SPEEDRUN_SHOP : int
    {
        /// <summary>
        /// This ID is also defined on the server side, as the note says, so changing it here alone
        /// will break the match.
        /// </summary>
        SPEEDRUN_MANAGE_ID = 170600001, //！！PHPと同義記述なので変更する時は注意！！
    }

    /// <summary>
    /// 編成ボタン表示状態
    /// </summary>
    public enum SPEEDRUN_STATUS : int
    {
        SPEEDRUN_STATUS_LOCK = 0,
        SPEEDRUN_STATUS_NEW = 1,
        SPEEDRUN_STATUS_OPEN = 2,
        SPEEDRUN_STATUS_CLEAR = 3,
    }

    /// <summary>
    /// スカーレットモードフロアタイプ
    /// </summary>
    public enum SPEEDRUN_FLOOR_TYPE : int
    {
        FLOOR_TYPE_BATTLE = 0,
        FLOOR_TYPE_TREASURE = 1,
    }

    /// <summary>
    /// ログイン_バトル リザベーション画面と同様のＩＤを持っていた場合、リザベーション画面に戻されるので、直す必要がある
    /// </summary>
    public enum RESUME_TYPE : int
    {
        /// <summary>
        /// A resume ID that matches the reservation screen sends the user back to that screen, as
        /// the summary says.
        /// </summary>
        RESUME_TYPE_NONE = 0,
        RESUME_TYPE_INMISSION = 1,
        RESUME_TYPE_EQUIP_SYMBOL = 2,
    }

    /// <summary>
    /// 記章メインパラメータ種別
    /// </summary>
    public enum SYMBOL_MAIN_PARAM : int
    {
        SYMBOL_MAIN_PARAM_NONE = 0,	// なし
        SYMBOL_MAIN_PARAM_HP_MULTIPLIER = 1,	// HP乗算
        SYMBOL_MAIN_PARAM_ATK_MULTIPLIER = 2,	// ATK乗算
        SYMBOL_MAIN_PARAM_DEF_MULTIPLIER = 3,	// DEF乗算
        SYMBOL_MAIN_PARAM_SPEED_MULTIPLIER = 4,	// Speed乗算
        SYMBOL_MAIN_PARAM_CRITICAL_RATE_ADD = 5,	// CRITICAL率加算
        SYMBOL_MAIN_PARAM_CRITICAL_ADD = 6,	// CRITICAL加算
        SYMBOL_MAIN_PARAM_HP_ADD = 7,	// HPの加算
        SYMBOL_MAIN_PARAM_ATK_ADD = 8,	// ATK加算
        SYMBOL_MAIN_PARAM_DEF_ADD = 9,	// DEF加算
        SYMBOL_MAIN_PARAM_SPEED_ADD = 10,	// Speed加算
    }

    /// <summary>
    /// 記章サブパラメータ種別
    /// </summary>
    public enum SYMBOL_SET_PARAM : int
    {
        SYMBOL_SET_PARAM_NONE = 0,	// なし
        SYMBOL_SET_PARAM_HP = 1,	// HP
        SYMBOL_SET_PARAM_ATK = 2,	// ATK
        SYMBOL_SET_PARAM_DEF = 3,	// DEF
        SYMBOL_SET_PARAM_SPEED = 4,	// Speed
        SYMBOL_SET_PARAM_CRITICAL_RATE = 5,	// CRITICAL率
        SYMBOL_SET_PARAM_CRITICAL_POWER = 6,	// CRITICAL
    }

    public enum SYMBOL_RESULT : int	// 記章取得判定結果
    {
        /// <summary>
        /// The value encodes the main and sub pieces gained. For example, 4 is two main pieces plus
        /// one sub piece, and 0 means nothing was gained.
        /// </summary>
        SYMBOL_RESULT_FAILURE = 0,	// 記章取得失敗
        SYMBOL_RESULT_SUCCESS = 1,	// メインデータ１個取得
        SYMBOL_RESULT_G_SUCCESS = 2,	// メインデータ２個取得
        SYMBOL_RESULT_SUB_SUCCESS = 3,	// メインデータ１個＋サブデータ１個獲得
        SYMBOL_RESULT_SUB_G_SUCCESS = 4,	// メインデータ２個＋サブデータ１個取得
        SYMBOL_RESULT_SUB_LEVEL_SUCCESS = 5,	// メインデータ１個＋サブデータ２個取得
        SYMBOL_RESULT_SUB_LEVEL_G_SUCCESS = 6,	// メインデータ２個＋サブデータ２個取得
    }

    /****************************
     * GENERATE END
     ****************************/

}
