/*
 * Serializable state of the player's own arena standing; ArenaMain.Update takes one off combo_time
 * each second and clears combo when it reaches zero.
 */
using UnityEngine;

/**
    自分のデータ
    */
[System.Serializable]
public class ArenaSelfData{
    public int score = 0;
    public int rank = 0;
    public int medal = 0;
    public int boss_number = 0;
    public bool defense_flag = false;
    public string reward_result_message = string.Empty;
    public int reward_result_code = 0;
    public int combo = 0;
    public int combo_time = 0;
    public string title_name = string.Empty;
    public int title_type = 0;
    public int reward_medal = 0;
    public int ranking_time = 0;
};
