/*
 * Serializable data holders for the arena: a base record with name, rank, score and medal, a
 * per-member pair of costume and weapon equipment, the full opponent record that extends the base
 * with an id, a party list, equipment ids and win/lose flags, and a boss entry with its mission,
 * unlock, prize and level values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArenaEnemyBaseData{
    public string name_ = string.Empty;
    public int rank_ = 999;
    public int score_ = 999999999;
    public int medal_ = 3;
};

[Serializable]
public class ArenaEnemySoloData {
    public int index_ = 0;
	public UserEquipParam costume_ = new UserEquipParam();
    public UserEquipParam weapon_ = new UserEquipParam();
}

[SerializeField]
public class BattlePvPEnemyData
{
    public UserEquipParam costume_ = new UserEquipParam();
    public UserEquipParam weapon_ = new UserEquipParam();
}

[Serializable]
public class ArenaEnemyData : ArenaEnemyBaseData {
    public int id_ = 0;
    /// <summary>
    /// One entry per party member, each carrying its own costume and weapon equipment; ArenaPvp
    /// hands this list on as the selected enemy party.
    /// </summary>
    public List<ArenaEnemySoloData> param_ = new List<ArenaEnemySoloData>();
    public int weapon_id_ = 0;
    public int armor_id_ = 0;
    /// <summary>
    /// ArenaPvpEnemyList counts the entries whose win_ is still false while building its plates.
    /// </summary>
    public bool win_ = false;
    public bool lose_ = false;
    public bool load_end = false;
};

[Serializable]
public class ArenaBossData {
    public string name_ = string.Empty;
    public int wait_ = 43200;
    public int mission_id_;
    public int boss_id_;
    public int unlock_story_;
    public bool defeat_;
    public bool lock_;
    public int prize_medal_ = 3;
    public int prize_gem_ = 2;
    public int prize_bp_ = 3;
    public int level_ = 1;
};
