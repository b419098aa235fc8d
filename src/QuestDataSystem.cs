/*
 * Holds the running quest's state: key ids, wave counters, results, friend data, floor info, the
 * loaded quest and event data, and flags. Init and Reset zero the wave, event and scene counters.
 * QuestEnd tears down the battle's pooled objects, characters, cached resources, texts and sounds,
 * then calls Reset. The two lookup methods pass straight through to quest_event_data, so it must
 * be assigned before either is used.
 */
using System.Collections.Generic;
using UnityEngine;


public class QuestDataSystem : MonoBehaviour {

    /// <summary>
    /// Result payload of a quest; drop and nodeath_reward start as empty lists, so they can be
    /// iterated before anything is added.
    /// </summary>
    [System.Serializable]
    public class ResultData{
        public bool                  is_piece = false;
        public int                   exp = 0;
        public int                   rank_up = 0;
        public int                   gold = 0;
        public int                   total_exp = 0;
        public int                   material = 0;
        public List<ItemData>        drop = new List<ItemData>();
        public List<WebClient.Struct.ItemInfo>        nodeath_reward = new List<WebClient.Struct.ItemInfo>();
    }

    [System.Serializable]
    public class ItemData{
        public int                   drop_id = 0;
        public int                   drop_cnt = 0;
        public int                   is_new = 0;
        public int                   rarity = 0;
    }


    //Key値
    public int     mission_id = 0;
    public int     party = 0;
    public int     quest_wave_id = 0;
    public int     quest_wave_max = 0;
    public int quest_battle_wave_max = 0;

    public int quest_event_id = 0;




    public ResultData result_data = new ResultData();

    public string             friend_data = string.Empty;

    //クエスト解放中の階層
    public int                 quest_floor = 0;

    //クエスト内の階層最大数
    public int                 quest_floor_max = 3;

    //クエストのファイル
    public string quest_path = "data/wave/";

    //クエストのファイル
    public string quest_file = "wave_00";

    //読み込んだクエストのデータ
    public QuestData quest_data = null;

    public QuestEventData quest_event_data = null;

    //既にプレイしたイベントシーン
    public List<string> scene_list = new List<string>();

    public bool is_event = false;

    public bool                is_result = false;

    public bool                is_success = false;

    public bool is_mission = false;

    public bool                is_quest = false;

    public bool                is_start = false;

    public int scene_count = 0;

    /// <summary>
    /// 初期化
    /// </summary>
	public void Init(){
        Debug.Log ("++++" + GetType ().ToString () + ".Init()");
        // Only the wave, event and scene counters are zeroed; mission_id, party, result_data, the
        // flags and the loaded data keep their values.
        quest_wave_id = 0;
        quest_wave_max = 0;
        quest_battle_wave_max = 0;

        quest_event_id = 0;

        scene_count = 0;
    }

    /// <summary>
    /// リセット
    /// </summary>
	public void Reset(){
        Debug.Log ("++++" + GetType ().ToString () + ".Reset()");
        // Clears the same fields as Init; QuestEnd calls this as its last step.
        quest_wave_id = 0;
        quest_wave_max = 0;
        quest_battle_wave_max = 0;

        quest_event_id = 0;

        scene_count = 0;
    }

    public void QuestEnd() {

        GameSystem game_sys = GameSystem.instance;

        TextManager text_mng = game_sys.text_manager;

        BattleDataSystem battle = game_sys.data_system.battle_data_system;

        //クエスト終了なのでスリープ可能に戻しておく
        game_sys.SleepEnable(true);

        // Tear-down order: background, pooled objects by group, character objects, cached
        // resources, party texts, sounds, then the counter reset.
        battle.back_ground_ctrl.Destroy();

        game_sys.pool_system.DespawnAll("Adventure");

        game_sys.pool_system.DespawnAll("Quest");
        game_sys.pool_system.DespawnAll("QuestMenu");
        game_sys.pool_system.DespawnAll("BackGround");
        game_sys.pool_system.DespawnAll("Character");


        // Each character GameObject is destroyed while the dictionary still holds it, and the
        // dictionary is cleared only after the loop, since changing it inside foreach would throw.
        foreach (var pair in battle.resources_manager_.battle_character_dic_)
        {
            Destroy(pair.Value.gameObject);
        }

        battle.is_special_mission = false;
        battle.resources_manager_.battle_character_dic_.Clear();
        battle.resources_manager_.texture_dic.Clear();

        battle.resources_manager_.AnimatorAllUnload();

        foreach (var party in battle.battle_party.param_list)
        {
            // Tag names pad the model ID to three digits, e.g. model 7 gives
            // battle_dialog_textdata_007_ followed by the locale id.
            text_mng.DeleteTagText("battle_dialog_textdata_" + party.CharacterModelID.ToString("D3") + "_" + text_mng.locale_id);

        }

        //カットイン解放
        if (battle.resources_manager_.ui_control_ != null) { 
            // Destroyed and then nulled, so a second QuestEnd skips this block.
            Destroy(battle.resources_manager_.ui_control_.gameObject);
            battle.resources_manager_.ui_control_ = null;
         }
        battle.effect_resources_manager.Unload();

        game_sys.sound_ctrl.SoundDataClear("sound_quest");

        for (int j = 0; j < battle.battle_party.param_list.Count; j++)
        {
            // Voice keys pad to four digits, unlike the three-digit text tags: model 7 gives
            // vo_battle_0007.
            string cri_key = "vo_battle_" + battle.battle_party.param_list[j].CharacterModelID.ToString("D4");
            GameSystem.instance.sound_ctrl.SoundDataClear(cri_key);
        }
        // This fixed key is cleared whatever the party holds.
        GameSystem.instance.sound_ctrl.SoundDataClear("vo_battle_1005");

        this.Reset();

    }

    public QuestEventData.Event GetEventData() {
        // Returns null when no loaded event has this mission_id.
        return quest_event_data.GetEventData(mission_id);
    }

    public QuestEventData.CategoryParam GetCategoryData(int in_category_id, int in_type, int in_depth, int in_party, int in_personal, int in_charaid) {
        // Forwards the arguments unchanged; QuestEventData.GetCategoryData holds the matching
        // rules.
        return quest_event_data.GetCategoryData(in_category_id, in_type, in_depth, in_party, in_personal, in_charaid);
    }
}
