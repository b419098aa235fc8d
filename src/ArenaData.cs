/*
 * Plain data holders for the arena API responses: top info, opponent search, boss list, results,
 * battle records, ranking and rewards. Every response class derives from the empty
 * ArenaResponseData, so they can share one base type. The nested types hold per-item rows, and
 * some rows carry a defence party as an ArenaEnemyData.
 */
using System.Collections.Generic;

// API応答データ
public class ArenaResponseData
{

}

// アリーナTOP情報API
public class ArenaTopResponseData : ArenaResponseData
{
    public int banner_info;				// バナー情報
    public int campaign_info;			// 終了した大会情報
    public int[] unlock_state;			// 解放状態
    public int be_attack_num;			// 防衛戦回数
    public int battle_score;			// 戦闘スコア
    public int rank;					// 順位
    public int battle_medal;			// 戦闘メダル
}

// アリーナPvP対戦相手情報（ランキングリスト）
public class ArenaPvpEnemyData
{
	public int id;						// ID
	public int name;					// 名前
	public int rank;					// 順位
	public int score;					// スコア
    public int get_medal;				// 獲得メダル

	// 防御パーティデータ
	public ArenaEnemyData defence_list;

	/// <summary>
	/// Presets a new opponent to score 1000 and 3 medals, and creates an empty defence party so
	/// defence_list is never null.
	/// </summary>
	public ArenaPvpEnemyData()
	{
		id = 0;
		name = 0;
		rank =0;
		score = 1000;
		get_medal = 3;
		defence_list = new ArenaEnemyData();
	}
}

// アリーナ対戦相手更新・検索API
public class ArenaSearchEnemyResponseData : ArenaResponseData
{
    public List<ArenaPvpEnemyData> enemy_list;
}

// アリーナ対戦相手挑戦権API
public class ArenaBattleEnemyResponseData : ArenaResponseData
{
    public int battle_point;			// 残りPOINT
}

// アリーナ対戦ボス情報API（一覧）
public class ArenaBossListResponseData : ArenaResponseData
{
    public int id;
    public string name;
    public int cg_id;
    public int lv;
    public bool unlock;
    public bool defeat;
    public int time;					// 残り時間
    public int get_gem;
    public int get_medal;
}

// アリーナ対戦ボス挑戦権API
public class ArenaBattleBossResponseData : ArenaResponseData
{
    public int battle_point;			// 残りPOINT
}

// アリーナ結果情報API
public class ArenaResultResponseData : ArenaResponseData
{
    /// <summary>
    /// The current week, previous week and best results share one shape: rank, score and battle
    /// count.
    /// </summary>
    public ArenaResultWeekData now;		// 週ランキング結果
    public ArenaResultWeekData before;	// 前週ランキング結果
    public ArenaResultWeekData best;	// ベストランキング結果
}

//週ランキング結果
public class ArenaResultWeekData
{
    public int rank;					// 順位
    public int score;					// 獲得スコア
    public int battle_num;			    // 対戦回数
}

// アリーナ対戦記録情報API
public class ArenaRecordResponseData : ArenaResponseData
{
    public List<ArenaRecordBattleData> battle_list;
}

//対戦履歴
public class ArenaRecordBattleData
{
    public int result;					// 結果
    public int user_id;
    public string name;
    public int lv;
    public int score;
    public int get_medal;

	// 防御パーティデータ
	public ArenaEnemyData defence_list;

	/// <summary>
	/// Unlike ArenaPvpEnemyData, this constructor sets nothing, so defence_list stays null until it
	/// is assigned.
	/// </summary>
	public ArenaRecordBattleData()
	{
	}
}

// アリーナランキング情報API
public class ArenaRankingResponseData : ArenaResponseData
{
    public List<ArenaRankingUserData> ranking_list;
}
public class ArenaRankingUserData
{
    public int rank;
    public string name;
    public int lv;
    public int score;
}

// アリーナ報酬情報API
public class ArenaRewardResponseData : ArenaResponseData
{
    public List<ArenaRewardLevel> reward_list;
}

public class ArenaRewardLevel
{
    /// <summary>
    /// Each reward row pairs a border value with an item and a reward number.
    /// </summary>
    public int border;				    // 境目
    public int item;		            // アイテム
    public int number;		            // 報酬
}

// アリーナ対戦結果API
public class ArenaPvpResultResponseData : ArenaResponseData
{
    public int medal;                   // 獲得報酬
    public int rank;                    // 順位
    public int score;                   // スコア
}

// アリーナ対戦ボス結果API
public class ArenaBossResultResponseData : ArenaResponseData
{
    public int medal;                   // 獲得報酬
    public int gem;
}
