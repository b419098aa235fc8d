/*
 * Serializable records for arena rankings, results and rewards. They cover a ranking row with the
 * player's level, score, title and equipment ids, levels and rarities; win and loss tallies for
 * attack and defense, grouped into current, last and highest records; reward tiers holding a top
 * and bottom border with master id and count pairs; and a battle record entry that extends the
 * opponent base data with ids, level, a revenge flag and equipment.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArenaRankingData {
    public int offset_;
    public int rank_;
    public int lv_;
    public int score_;
    public int title_;
	public int armor_id_;
	public int armor_lv_;
	public int armor_rare_;
	public int weapon_id_;
	public int weapon_lv_;
	public int weapon_rare_;
    public string name_ = string.Empty;
}

[Serializable]
public class ArenaResultSoloData {
    public int ranking_;
    public int score_;
    public int victory_;
    public int defeat_;
    public int def_victory_;
    public int def_defeat_;
}

[Serializable]
public class ArenaResultData {
    public ArenaResultSoloData current_record_ = new ArenaResultSoloData();
    public ArenaResultSoloData last_record_ = new ArenaResultSoloData();
    public ArenaResultSoloData highest_record_ = new ArenaResultSoloData();
}

[Serializable]
public class ArenaRewardSoloData {
    public int master_id_;
    public int number_;
}

[Serializable]
public class ArenaRewardData {
    public int border_top_;
    public int border_bottom_;
    public List<ArenaRewardSoloData> reward_ = new List<ArenaRewardSoloData>();
}

[Serializable]
public class ArenaRecordData : ArenaEnemyBaseData
{
    // User.jsonにあわせて追加
    public int defense_result_;
    public int user_id_;
    /// <summary>
    /// The battle id is held as a long, unlike the other int ids.
    /// </summary>
    public long battle_id_;
    public int lv_;
	/// <summary>
	/// Held as an int rather than a bool.
	/// </summary>
	public int revenge_;	// リベンジ可能か
    public int battle_title_;
    public int armor_id_;
	public int armor_lv_;
	public int armor_rare_;
    public int weapon_id_;
	public int weapon_lv_;
	public int weapon_rare_;
    /// <summary>
    /// Same per-member costume and weapon list that ArenaEnemyData uses for an opponent's party.
    /// </summary>
    public List<ArenaEnemySoloData> param_ = new List<ArenaEnemySoloData>();
}
