/*
 * Holds a serializable snapshot of a battle in progress: the calling scene, speed-run flags, death
 * totals, the characters fielded on each side with their per-character state, the running battle
 * result, roulette chain counts and quest wave position. BackupBattleParam is the root that
 * gathers the other types here, and BattleBackupParamObj wraps one instance as a Unity
 * ScriptableObject so the snapshot can be kept as an asset. Clone builds a second root that copies
 * the value fields and points at the same lists and nested objects as the source.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BackupBattleParam
{
    public BACKUP_SCENE backup_scene_;					//!< 呼び出し元シーン

	// スピードラン
	public bool							is_first_floor;

	// speedrun revenge data
	public bool is_speedrun_revenge_;
	public int is_speedrun_select_party_;

	public int total_dead_player_count_;
	public int total_dead_enemy_count_;

    /// <summary>
    /// The lists are created up front, so a freshly built snapshot can be iterated or appended to
    /// without a null check.
    /// </summary>
    public List<BackupCharaParam>       backup_player_party_list_   = new List<BackupCharaParam>(); //!< プレイヤー側に出たキャラクター
    public List<BackupCharaParam>       backup_enemy_party_list_    = new List<BackupCharaParam>(); //!< 敵側に出たキャラクター
    public BattleResult                 backup_battle_result_       = new BattleResult();           //!< バトルの進行状況
	public List<ChainRouletteCount>		backup_roulette_count_list_	= new List<ChainRouletteCount>();

	// クエストのパラメータ
	public QuestBackup					backup_quest_				= new QuestBackup();

	/// <summary>
	/// Copies every field of the root, and only the root. The bool, int and scene fields are copied
	/// by value. The four list or class fields are assigned by reference, so the clone and the
	/// source share the same party lists, result, roulette counts and quest data. Adding a
	/// character to one party list, or changing the quest wave through either object, shows up in
	/// both.
	/// </summary>
	public BackupBattleParam	Clone()
	{
		var new_param = new BackupBattleParam();
		
		// These assignments share the list objects and do not copy them.
		new_param.backup_enemy_party_list_	= backup_enemy_party_list_;
		new_param.backup_player_party_list_	= backup_player_party_list_;
		
		new_param.backup_battle_result_	= backup_battle_result_;
		new_param.backup_roulette_count_list_	= backup_roulette_count_list_;
		new_param.backup_quest_	= backup_quest_;
		
		new_param.is_first_floor	= is_first_floor;
        new_param.backup_scene_     = backup_scene_;
		
		new_param.is_speedrun_revenge_ = is_speedrun_revenge_;
		new_param.is_speedrun_select_party_ = is_speedrun_select_party_;
		
		new_param.total_dead_player_count_ = total_dead_player_count_;
		new_param.total_dead_enemy_count_ = total_dead_enemy_count_;
		
		return new_param;
	}
}

[System.Serializable]
public class BackupCharaParam
{
	public	int		character_number;		//!< キャラクター番号

	public	int		wait_number;			//!< 待機番号
	public	int		wait_time;				//!< 行動を行うまで必要なゲージ

	public	int		pos_number		= -1;	//!< 位置番号
	public	int		charge_turn;			//!< チャージが貯まっているターン
	public	int		charge_skill_id;		//!< 貯まっているチャージスキルのID

	public int		hp;							//!< 現在のHP
	public	bool	is_dead;				//!< 死亡フラグ
	public	bool	kizuna_dead;			//!< 絆による死亡のフラグ
	public	bool	suicide_dead;			//!< 勝手に死亡したフラグ
	public	GutsFlagsKind	guts_flags;		//!< ガッツフラグ

	// 自フラグ
	public	int[]	condition_id_list			= new int[0];		//!< 自フラグID一覧
	public	int[]	condition_turn_list			= new int[0];		//!< 自フラグの残りターン一覧
	public	int[]	condition_power_list		= new int[0];		//!< 自フラグの強化状態一覧

	// カウンター
	public	int[]	condition_counter_hit_count_list	= new int[0];	//!< カウンター発動回数一覧
	public	int[]	condition_counter_count_list		= new int[0];	//!< カウンター誘発回数一覧

	// アビリティのトリガー回数
	public int[]	ability_triger_count_	= new int[0];

	// 追加諸自フラグ
	public CharacterSimpleKind[]	addcondition_player_simple_kind	= new CharacterSimpleKind[0];	//!< 追加諸自フラグの対象者シンプルキャラクター
	public int[]					addcondition_player_number		= new int[0];					//!< 追加諸自フラグの対象者キャラクター番号

	public	int		action_count;			//!< 行動回数
	public	int		damage_count;			//!< 被ダメージの回数
}

[System.Serializable]
public class ChainRouletteCount
{
	public	int									chain_bonus_id;			//!< チェインボーナスの数
	public	int									chain_bonus_id_count;	//!< チェインボーナスの数
}

[System.Serializable]
public class BattleResult
{
	public	int		battle_count;			//!< バトルした回数
	public	int		chain_point;			//!< レッドゾーンの入った程度を＋
	public	int		limited_turn;			//!< 自動でリトライされる残り時間
	
	public	int		hit_count;				//!< ヒット数
	public	int		chain_count;			//!< チェイン数

	public	int		total_player_attack_damage;		//!< プレイヤー側が与えたダメージ量
	public	int		max_player_attack_damage;		//!< プレイヤー側の一回攻撃で与えた最大ダメージ量

	
	public	int		total_overkill_damage;			//!< プレイヤー側がオーバーキルで与えたダメージ量
	
	public	int		total_player_attack_hit;		//!< プレイヤー側の与えたヒット数
	public	int		max_player_attack_hit;			//!< プレイヤー側の一回攻撃で与えたヒット数
	
	
	public	int		kizunadrive_count;				//<! 絆ドライブを発動した回数

	public	int		total_chain_count;				//!< プレイヤー側のチェイン数
	
	public	int		total_player_action_count;		//!< プレイヤー側が行動した数

	public	int		total_wait_time;				//!< 総経過時間

	public	int		total_dead_player_count;				//!< 死んだプレイヤー数

	// ルーレット
	public	int		total_roulette_count;								//!< ルーレットした回数
	public	int		total_roulette_bonus_strength_stone;				//!< ルーレットによって増えた限界突破の素消費量
	public	int		total_roulette_bonus_friend_point;					//!< ルーレットによって増えたフレンドポイント消費量
	public	int		total_roulette_bonus_speedrun_point;					//!< ルーレットによって増えたスピードラン時の獲得ポイント量

	// アイテム
	public int															drop_stone						= 0;
	/// <summary>
	/// The drop and summon lists start empty, so a new BattleResult can be appended to at once.
	/// </summary>
	public System.Collections.Generic.List<BattleParam.DropItem>		drop_item_list					= new System.Collections.Generic.List<BattleParam.DropItem>();

	public System.Collections.Generic.List<WebClient.Struct.SummonData>		summon_list						= new System.Collections.Generic.List<WebClient.Struct.SummonData>();

	/// <summary>
	/// The nested result is also created eagerly, so a new BattleResult always carries one.
	/// </summary>
	public BattleDataSystem.BattleResult								result							= new BattleDataSystem.BattleResult();

}

[System.Serializable]
public class QuestBackup
{
	public int		random_count;				//!< ランダムクエストのカウント

	public int		quest_wave_id;				//!< クエストのウェーブID
	public int		quest_wave_max;				//!< クエストのウェーブ終了カウント
	public int		quest_battle_wave_max;		//!< クエストバトルのウェーブ終了カウント
}

// スクリプタブルオブジェクトクラス実装

[System.Serializable]
public class BattleBackupParamObj : ScriptableObject {

	//変数定義
	public BackupBattleParam param = new BackupBattleParam();
}
