/*
 * Holds the entries of one quest and turns them into the ordered scene names that QuestDataSystem
 * steps through. Entries come from one of two places. The first is a comma-separated text asset:
 * load starts loadCoroutine, whose callback loadText passes the text to SetParam. The second is
 * server floor data passed to SetWaveData, which also fills the battle settings, the enemy parties
 * and the opening adventure file. Both paths clear param_ and rebuild scene_list from nothing,
 * with scene_count reset to 0. The camera, depth and map-name helpers read the current mission_id
 * from QuestDataSystem, and every method reaches the shared systems through game_system_, which
 * Start assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///----------------------------------------
/// <summary>
/// クエストデータ
/// </summary>
///----------------------------------------
[System.Serializable]
public class QuestData : MonoBehaviour
{
    /// <summary>
    /// キャラクターパラメーター
    /// </summary>
    [System.Serializable]
    public class CharaParam
    {
        /// <summary>
        /// SetParam fills these from ten consecutive fields per character: the name, then position,
        /// rotation and scale as three floats each, in x, y, z order.
        /// </summary>
        public string chara_name_;          // 名前
        public Vector3 chara_pos_;          // 座標
        public Vector3 chara_rot_;          // 回転率
        public Vector3 chara_scl_;          // 拡大率
    };

    /// <summary>
    /// パラメーター
    /// </summary>
    [System.Serializable]
    public class Param
    {
        /// <summary>
        /// Position of the entry in param_. SetWaveData numbers entries from 0, counting its
        /// leading and trailing type-0 entries, while SetParam copies the value from the text.
        /// </summary>
        public int index_;
        /// <summary>
        /// SetParam and SetWaveData both compare this against SMType.Event.Wave and
        /// SMType.Event.Boss to decide which entries add Battle scenes. SetWaveData also stores 0
        /// for its bracketing entries and uses 4, 5 and 6 for entries that draw an event category.
        /// </summary>
        public int type_;                   // タイプ	10：メインクエストウェイブ 20：ボスウェイブ
        /// <summary>
        /// SetWaveData stores here the index into the event's category list that the entry drew.
        /// SetParam never sets it, so text-loaded entries keep 0.
        /// </summary>
        public int cam_rand_;               // カメラセット
        /// <summary>
        /// Neither loader in this class assigns it, so entries built here hold 0.
        /// </summary>
        public int party_num_;              //クエストの編成パーティ数
        /// <summary>
        /// Both loaders replace this with a freshly created array for each entry, so no two entries
        /// share one array.
        /// </summary>
        public int[] member_ = new int[] { 0, 1, 2, 3 };
        public string map_name_;
        public string adv_name_;
        /// <summary>
        /// Both event strings start empty rather than null. SetParam overwrites them from the text,
        /// and SetWaveData sets them empty again explicitly.
        /// </summary>
        public string event_path_ = string.Empty;
        public string event_name_ = string.Empty;
        public Vector3 camera_pos_;
        public Vector3 camera_rot_;
        public float camera_field_;
        /// <summary>
        /// The initializer gives each Param its own list. SetParam appends one CharaParam per
        /// character record, and SetWaveData adds none.
        /// </summary>
        public List<CharaParam> chara_param_ = new List<CharaParam>();   // キャラ
        /// <summary>
        /// Set only for entries of type 4, 5 or 6 when event data exists, taken from the event's
        /// category_id at the index the entry drew.
        /// </summary>
        public int category_id_;
        /// <summary>
        /// Set under the same condition as category_id_. Every such entry from one SetWaveData call
        /// receives the value returned by its single GetEventData call.
        /// </summary>
        public QuestEventData.Event event_data_;
        /// <summary>
        /// Per-entry flag that both loaders set to false. This class never reads it, and it is
        /// separate from the class-level is_load_.
        /// </summary>
        public bool is_load_;
    };

    /// <summary>
    /// Becomes true when loadCoroutine sees the loader's is_end, or when loadEnd runs. It is false
    /// from the start of loadCoroutine until then, and false before any load.
    /// </summary>
    public bool is_load
    {
        get
        {
            return is_load_;
        }
    }

    /// <summary>
    /// Returns the live list itself rather than a copy of it, so callers see every later Clear and
    /// rebuild done by SetParam or SetWaveData.
    /// </summary>
    public List<Param> param
    {
        get
        {
            return param_;
        }
    }

    /// <summary>
    /// 開始関数
    /// </summary>
    private void Start()
    {
        // Caches the GameSystem singleton. Every other method dereferences game_system_, so
        // calling any of them before Start has run on this component throws a
        // NullReferenceException.
        game_system_ = GameSystem.instance;
    }

    /// <summary>
    /// Episodeに飛ぶ
    /// </summary>
    public void SetEpisode()
    {
        // Replaces whatever sequence was queued with an adventure followed by the episode menu.
        // scene_count is reset to 0, as in every rebuild of scene_list in this class.
        QuestDataSystem quest = game_system_.data_system.quest_data_system;

        quest.scene_count = 0;
        quest.scene_list.Clear();

        quest.scene_list.Add("Adventure");
        quest.scene_list.Add("Menu_Episode");
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    private IEnumerator loadCoroutine(string in_file_path, string in_file_name)
    {
        // Cleared before the request starts, so is_load reports false for the whole wait even if
        // an earlier load had finished.
        is_load_ = false;
        AssetsDataLoad.AssetsData data;
        data = new AssetsDataLoad.AssetsData();
        data.path = in_file_path;
        // Callers pass the name without an extension; .txt is appended here before the request
        // goes to AssetsDataLoad.
        data.name = in_file_name + ".txt";
        data.is_platform = false;
        // loadText is the callback, so SetParam runs from inside the loader and does not touch
        // is_load_. This coroutine sets the flag itself once is_end turns true.
        data.callback = loadText;
        // The loader runs as its own coroutine on this component and shares the data object with
        // the polling loop below.
        StartCoroutine(game_system_.assets_data_load.loadText(data));

        // Yields one frame per pass until the loader marks data.is_end. If that never happens,
        // is_load stays false and this coroutine never finishes.
        while (true)
        {
            if (data.is_end == true)
            {
                break;
            }

            yield return null;
        }

        // Set only after is_end has been seen, so polling is_load is how callers learn that param_
        // and scene_list have been rebuilt.
        is_load_ = true;

        // The final yield delays the end of the coroutine by one more frame, but is_load is
        // already true during that frame.
        yield return null;
    }

    /// <summary>
    /// テキストデータ読み込み
    /// </summary>
    public void loadText(AssetsDataLoad.AssetsData in_data)
    {
        // Callback used by loadCoroutine. It parses the text into param_ and rebuilds the scene
        // list, and leaves is_load_ to the coroutine.
        SetParam(in_data.text);
    }

    /// <summary>
    /// 読み込み終了
    /// </summary>
    public void loadEnd(AssetsDataLoad.AssetsParam in_param)
    {
        // Alternative callback taking AssetsParam. It parses the text and then sets is_load_
        // itself, with no waiting coroutine involved.
        SetParam(in_param.text);

        is_load_ = true;
    }

    /// <summary>
    /// パラメーターセット
    /// </summary>
    private void SetParam(string text)
    {
        // Earlier entries are dropped, so a second load replaces the list rather than appending to
        // it.
        param_.Clear();

        // The whole text is one comma-separated stream. Line breaks are not separators, so any
        // line break stays inside whichever field it falls in.
        string[] param_array = text.Split(new char[] { ',' });

        int i = 0;

        // Each pass reads one record of 14 fixed fields plus 10 per character; for example,
        // chara_count 2 consumes 34 fields. The Length - 1 bound lets the empty element after a
        // trailing comma end the loop. A record cut short reads past the array and throws
        // IndexOutOfRangeException.
        while (i < param_array.Length - 1)
        {
            Param param;

            param = new Param();
            // Field order is fixed: index, type, map, adventure, event path, event name, three
            // camera position floats, three camera rotation floats, camera_field_, and then the
            // character count.
            param.index_ = Utility.intParse(param_array[i++]);
            param.type_ = Utility.intParse(param_array[i++]);
            // Members are reset to 0 through 3 for every record, because the text has no member or
            // party columns.
            param.member_ = new int[]{ 0, 1, 2, 3 };

            // Map and adventure names are taken as raw strings; SetParam does no trimming, so
            // spaces around commas stay in the name.
            param.map_name_ = param_array[i++];
            param.adv_name_ = param_array[i++];
            //イベント
            param.event_path_ = param_array[i++];
            param.event_name_ = param_array[i++];
            
            // Each Vector3 consumes three consecutive fields in x, y, z order; arguments are
            // evaluated left to right, so i advances in that order.
            param.camera_pos_ = new Vector3(Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]));
            param.camera_rot_ = new Vector3(Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]));

            param.camera_field_ = Utility.floatParse(param_array[i++]);

            // Number of ten-field character records that follow. A value of 0 or less skips the
            // loop, and the next record then starts right after this field.
            int chara_count = Utility.intParse(param_array[i++]);

            //キャラクター分
            for (int j = 0; j < chara_count; j++)
            {
                CharaParam chara;

                chara = new CharaParam();
                // Character records repeat the camera pattern: a name, then position, rotation and
                // scale vectors of three fields each.
                chara.chara_name_ = param_array[i++];
                chara.chara_pos_ = new Vector3(Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]));
                chara.chara_rot_ = new Vector3(Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]));
                chara.chara_scl_ = new Vector3(Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]), Utility.floatParse(param_array[i++]));

                param.chara_param_.Add(chara);
            }

            param.is_load_ = false;

            param_.Add(param);
        }
        
        // After parsing, the scene sequence is rebuilt from the entries: is_quest is set and
        // scene_count goes back to 0 before the list is cleared.
        QuestDataSystem quest_data_system = game_system_.data_system.quest_data_system;
        quest_data_system.is_quest = true;
        quest_data_system.scene_count = 0;
        quest_data_system.scene_list.Clear();

        // With at least one entry, Quest opens the list. For example, types [Wave, other, Boss]
        // give Quest, Battle, Quest, Battle, Quest; entries of any other type add nothing.
        if (param_.Count > 0)
        {
            quest_data_system.scene_list.Add("Quest");

            foreach (Param bparam in param_)
            {
                // Wave and Boss entries are handled identically here, each adding a Battle
                // followed by a return to Quest.
                if (bparam.type_ == (int)SMType.Event.Wave)
                {
                    quest_data_system.scene_list.Add("Battle");
                    quest_data_system.scene_list.Add("Quest");
                }
                
                if (bparam.type_ == (int)SMType.Event.Boss)
                {
                    quest_data_system.scene_list.Add("Battle");
                    quest_data_system.scene_list.Add("Quest");
                }
            }

            // is_result depends only on whether any entry was parsed, not on whether any Battle
            // scene was added.
            quest_data_system.is_result = true;
        }
        else
        {
            quest_data_system.is_result = false;
        }

        // The closing scene depends on the battle type already held by BattleDataSystem. A type
        // other than the three listed appends nothing, so the list can end on Quest, or be empty
        // when no entries were parsed.
        BattleDataSystem battle_data_system = game_system_.data_system.battle_data_system;
        switch (battle_data_system.battle_type)
        {
            case BattleDataSystem.BATTLE_TYPE.NORMAL:
                quest_data_system.scene_list.Add("QuestResult");
                break;
            case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
                quest_data_system.scene_list.Add("SpeedrunResult");
                break;
            case BattleDataSystem.BATTLE_TYPE.ARENA:
                quest_data_system.scene_list.Add("Menu_Arena");
                break;
        }
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public void load(string in_file_path, string in_file_name)
    {
        // Only starts the coroutine and returns at once. Callers poll is_load to know when param_
        // and the scene list are ready.
        StartCoroutine(loadCoroutine(in_file_path, in_file_name));
    }

    /// <summary>
    /// 確認用のバトルに入る
    /// </summary>
    public void SetBattleData()
    {
        // Clears the stored enemy parties before calling battle.Init, then sets the scene list to
        // a single Battle scene starting from index 0.
        BattleDataSystem battle = game_system_.data_system.battle_data_system;
        battle.enemy_param_org.Clear();
        battle.Init();
        QuestDataSystem quest = game_system_.data_system.quest_data_system;

        quest.scene_count = 0;
        quest.scene_list.Clear();

        quest.scene_list.Add("Battle");
    }

    /// <summary>
    /// イベントの深度を入れる
    /// </summary>
    public string GetDepth()
    {
        // Starts at "01" and changes only when m_no is one of the seven values 105, 205, 305, 405,
        // 505, 605 or 705, which give "03". Every other m_no, including values not listed, stays
        // "01".
        string depth = "01";
        QuestDataSystem system = game_system_.data_system.quest_data_system;

        // Takes characters 4 to 6 of mission_id's decimal text; the text needs at least seven
        // characters, or Substring throws ArgumentOutOfRangeException. For example, 1234105 gives
        // m_no "105" and depth "03".
        string m_no = system.mission_id.ToString().Substring(4, 3);

        // These are independent ifs, not else-ifs. m_no can equal only one value, so at most one
        // assignment runs, and the order of the checks does not matter.
        if (m_no == "101")
        {
            depth = "01";
        }
        if (m_no == "102")
        {
            depth = "01";
        }
        if (m_no == "103")
        {
            depth = "01";
        }
        if (m_no == "104")
        {
            depth = "01";
        }
        if (m_no == "105")
        {
            depth = "03";
        }
        if (m_no == "201")
        {
            depth = "01";
        }
        if (m_no == "202")
        {
            depth = "01";
        }
        if (m_no == "203")
        {
            depth = "01";
        }
        if (m_no == "204")
        {
            depth = "01";
        }
        if (m_no == "205")
        {
            depth = "03";
        }
        if (m_no == "301")
        {
            depth = "01";
        }
        if (m_no == "302")
        {
            depth = "01";
        }
        if (m_no == "303")
        {
            depth = "01";
        }
        if (m_no == "304")
        {
            depth = "01";
        }
        if (m_no == "305")
        {
            depth = "03";
        }
        if (m_no == "401")
        {
            depth = "01";
        }
        if (m_no == "402")
        {
            depth = "01";
        }
        if (m_no == "403")
        {
            depth = "01";
        }
        if (m_no == "404")
        {
            depth = "01";
        }
        if (m_no == "405")
        {
            depth = "03";
        }
        if (m_no == "501")
        {
            depth = "01";
        }
        if (m_no == "502")
        {
            depth = "01";
        }
        if (m_no == "503")
        {
            depth = "01";
        }
        if (m_no == "504")
        {
            depth = "01";
        }
        if (m_no == "505")
        {
            depth = "03";
        }
        if (m_no == "601")
        {
            depth = "01";
        }
        if (m_no == "602")
        {
            depth = "01";
        }
        if (m_no == "603")
        {
            depth = "01";
        }
        if (m_no == "604")
        {
            depth = "01";
        }
        if (m_no == "605")
        {
            depth = "03";
        }
        if (m_no == "701")
        {
            depth = "01";
        }
        if (m_no == "702")
        {
            depth = "01";
        }
        if (m_no == "703")
        {
            depth = "01";
        }
        if (m_no == "704")
        {
            depth = "01";
        }
        if (m_no == "705")
        {
            depth = "03";
        }
        return depth;
    }

    /// <summary>
    /// イベントとバトル合わせて
    /// </summary>
    public string GetEventCamera(int cam_rand)
    {
        // Defaults to "03" for any m_no that is not listed. The only possible results are "03",
        // "05" and "06".
        string type = "03";

        QuestDataSystem system = game_system_.data_system.quest_data_system;
        // Same digit extraction and seven-character requirement as GetDepth.
        string m_no = system.mission_id.ToString().Substring(4, 3);

        // Only cam_rand == 0 is tested, so any other value, including 2 or a negative, takes the
        // second choice. For cam_rand 0 and 1 the results match GetCamera, except for 403 and 404.
        if (m_no == "101")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "102")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "103")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "104")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "105")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "201")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "202")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "203")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "204")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "205")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "05";
            }
        }
        if (m_no == "301")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "302")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "303")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "304")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "305")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "401")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "402")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        // For these two values both cam_rand cases give "06", whereas GetCamera gives "04" for
        // cam_rand 0.
        if (m_no == "403")
        {
            type = "06";
        }
        if (m_no == "404")
        {
            type = "06";
        }
        if (m_no == "405")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "501")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "502")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "503")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "504")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "505")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "601")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "602")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "603")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "604")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "605")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "05";
            }
        }
        if (m_no == "701")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "702")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else
            {
                type = "06";
            }
        }
        if (m_no == "703")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "03";
            }
        }
        if (m_no == "704")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "03";
            }
        }
        if (m_no == "705")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else
            {
                type = "06";
            }
        }
        return type;
    }

    /// <summary>
    /// カメラの種類
    /// ランダムでセットした中から定数を拾う
    /// アドベンチャーで使われる
    /// </summary>
    public string GetCamera(int cam_rand)
    {
        // Makes a three-way choice per m_no: cam_rand 0, cam_rand 1, and any other value. An m_no
        // that is not listed returns "03" whatever cam_rand is.
        string type = "03";

        QuestDataSystem system = game_system_.data_system.quest_data_system;
        // m_no covers the same digits that GetMapName reads as the second area digit and the two
        // chapter digits. The text must have at least seven characters, as in GetDepth.
        string m_no = system.mission_id.ToString().Substring(4, 3);

        // Example: m_no "203" with cam_rand 2 fails both the 0 and the 1 test and returns "04".
        if(m_no == "101")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "102")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "103")
        {
            if(cam_rand == 0)
            {
                type = "03";
            }
            else if(cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "104")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "105")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "201")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "202")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "203")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "204")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "205")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "05";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "301")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "302")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "303")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "304")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "305")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "401")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "402")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "403")
        {
            if (cam_rand == 0)
            {
                type = "04";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "404")
        {
            if (cam_rand == 0)
            {
                type = "04";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "405")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "501")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "502")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "503")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "504")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "505")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "601")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "602")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "603")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "604")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "605")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "05";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "701")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "702")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "703")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "03";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "704")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "03";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "705")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        return type;
    }

    /// <summary>
    /// カメラの種類
    /// ランダムでセットした中から定数を拾う
    /// アドベンチャーではなくバトルかイベントで使われる
    /// </summary>
    public string GetCameraType(int cam_rand)
    {
        // This table matches GetCamera entry for entry for every m_no and every cam_rand. A change
        // made to only one of the two makes their results differ.
        string type = "03";

        QuestDataSystem system = game_system_.data_system.quest_data_system;
        // Same digit extraction as the other helpers, with the same seven-character requirement.
        string m_no = system.mission_id.ToString().Substring(4, 3);

        // Example: m_no "705" gives "05", "06" and "04" for cam_rand 0, 1 and any other value;
        // m_no "403" gives "04", "06" and "01".
        if (m_no == "101")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "102")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "103")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "104")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "105")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "201")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "202")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "203")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "204")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "205")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "05";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "301")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "302")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "303")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "304")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "305")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "401")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "402")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "403")
        {
            if (cam_rand == 0)
            {
                type = "04";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "404")
        {
            if (cam_rand == 0)
            {
                type = "04";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "405")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "501")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "502")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "503")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "504")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "505")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "601")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "602")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "01";
            }
        }
        if (m_no == "603")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "604")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "605")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "05";
            }
            else
            {
                type = "04";
            }
        }
        if (m_no == "701")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "702")
        {
            if (cam_rand == 0)
            {
                type = "03";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "703")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "03";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "704")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "03";
            }
            else
            {
                type = "02";
            }
        }
        if (m_no == "705")
        {
            if (cam_rand == 0)
            {
                type = "05";
            }
            else if (cam_rand == 1)
            {
                type = "06";
            }
            else
            {
                type = "04";
            }
        }
        return type;
    }
    
    /// <summary>
    /// マップ名を作る
    /// 03地域1章の2面のマップを作るなら →sh_03_02_00
    /// sh_地域_章_タイプ数字 で作る
    /// </summary>
    public string GetMapName(int cam_rand,bool in_event = false)
    {
        // Builds sh_, then area, chapter and camera type joined by underscores, from the current
        // mission_id.
        string map_name = string.Empty;

        QuestDataSystem quest_data = game_system_.data_system.quest_data_system;

        // ToString("D02") pads only to two digits, so the mission id needs at least seven digits
        // for these substrings. Area is characters 3 and 4, chapter is characters 5 and 6. For
        // example, 1230302 gives area "03" and chapter "02".
        string area_str = quest_data.mission_id.ToString("D02").Substring(3, 2);
        string chapter_str = quest_data.mission_id.ToString("D02").Substring(5, 2);
        string camera_type = string.Empty;

        // in_event true selects GetEventCamera, which has no third option. Otherwise GetCamera is
        // used, with its cam_rand 0, 1 or other split.
        if (in_event == true)
        {
            camera_type = GetEventCamera(cam_rand);
        }
        else
        {
            camera_type = GetCamera(cam_rand);
        }
        

        // Chapters fold in pairs: 01 and 02 become 01, 03 and 04 become 02, and 05 or any other
        // text becomes 03. For example, chapter "04" becomes "02".
        if (chapter_str == "01")
        {
            chapter_str = "01";
        }

        else if (chapter_str == "02")
        {
             chapter_str = "01";
         }

         else if (chapter_str == "03")
         {
             chapter_str = "02";
         }
         
         else if (chapter_str == "04")
         {
             chapter_str = "02";
         }

         else if (chapter_str == "05")
         {
             chapter_str= "03";
         }

         else
         {
            chapter_str = "03";
        }

        // Example: mission text 1230302 with cam_rand 0 and in_event false gives area "03" and
        // chapter "02" folded to "01". m_no "302" selects camera "05", so the result is
        // sh_03_01_05.
        map_name = "sh_" + area_str + "_" + chapter_str + "_" + camera_type;

        return map_name;
    }

    /// <summary>
    /// WebClientからのデータをセットする
    /// </summary>
    public void SetWaveData(WebClient.Struct.FloorData in_floor_data, int in_mission_id = 0)
    {
        // Copies the floor settings, rebuilds param_ and the enemy parties, then rebuilds the
        // scene list. in_mission_id is used only to pick the story folder for the opening
        // adventure.
        QuestDataSystem quest_data = game_system_.data_system.quest_data_system;

        // The floor's seed is stored in data_param and then handed to BattleRandom.SetSeed, so
        // battle randomness is driven by the value the server sent.
        game_system_.data_system.battle_data_system.battle_floor_id = in_floor_data.bg_id;
        game_system_.data_system.data_param.seed = in_floor_data.seed;
        BattleRandom.SetSeed(game_system_.data_system.data_param.seed);

        game_system_.data_system.data_param.chain_bonus_package_id_normal = in_floor_data.chainbonus_id;
        // Normal and boss chain bonus packages are stored separately, straight from the floor
        // data.
        game_system_.data_system.data_param.chain_bonus_package_id_boss = in_floor_data.boss_chainbonus_id;

        // The turn limit is copied unchanged; this method applies no check or default to it.
        game_system_.data_system.data_param.battle_limited_turn = in_floor_data.limit_turn;

        // All three BGM ids are zeroed first. quest_bgm_id then takes the first nonzero of
        // floor_bgm, battle_bgm and boss_bgm, so 0, 7, 9 gives 7. battle_bgm_id and
        // battle_boss_bgm_id stay 0 in this method.
        game_system_.data_system.data_param.quest_bgm_id = 0;
        game_system_.data_system.data_param.battle_bgm_id = 0;
        game_system_.data_system.data_param.battle_boss_bgm_id = 0;
        if (in_floor_data.floor_bgm != 0)
        {
            game_system_.data_system.data_param.quest_bgm_id = in_floor_data.floor_bgm;
        }
        else if(in_floor_data.battle_bgm != 0)
        {
            game_system_.data_system.data_param.quest_bgm_id = in_floor_data.battle_bgm;
        }
        else if (in_floor_data.boss_bgm != 0)
        {
             game_system_.data_system.data_param.quest_bgm_id = in_floor_data.boss_bgm;
        }

        // Entries are rebuilt from nothing, so with no waves param_ stays empty.
        param_.Clear();

        // With n waves, param_ ends with n + 2 entries: an opening type-0 entry, one entry per
        // wave, and a closing type-0 entry, indexed 0 to n + 1. For example, 3 waves give indices
        // 0 to 4.
        if (in_floor_data.wavedata_list.Count > 0)
        {
            // QuestDataInit runs only when there are waves, before the counters below are written.
            game_system_.data_system.QuestDataInit();

            int index = 0;
            // 冒頭からギルドマップ
            Param param;
            param = new Param();
            // index is shared by the opening entry, the wave entries and the closing entry, so
            // their indexes run without gaps.
            param.index_ = index++;
            // The opening entry has type 0 and empty map, adventure, event and camera data.
            param.type_ = 0;
            param.member_ = new int[] { (int)BattleDefine.POSITION_TYPE.ALLY_1P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_2P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_3P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_4P };
            param.map_name_ = string.Empty;
            param.adv_name_ = string.Empty;
            param.event_path_ = string.Empty;
            param.event_name_ = string.Empty;
            param.camera_pos_ = new Vector3(0.0f, 0.0f, 0.0f);
            param.camera_rot_ = new Vector3(0.0f, 0.0f, 0.0f);
            param.camera_field_ = 0.0f;
            param.is_load_ = false;
            param_.Add(param);
            // Fetched once, so every event-type wave below draws from the same event data.
            QuestEventData.Event event_data = quest_data.GetEventData();
            int shareCategory = 0;
            if (event_data != null)
            {
                // Random.Range with int arguments excludes its upper bound, so the first category
                // index is anywhere from 0 to category_id.Length - 1.
                shareCategory = UnityEngine.Random.Range(0, event_data.category_id.Length);
            }

            // クエスト終了までの統括
            quest_data.quest_wave_max = in_floor_data.wavedata_list.Count;

            // Each wave becomes one entry, in the order the server sent them. Only event types 4
            // to 6 and the battle-like types get extra handling.
            foreach (WebClient.Struct.WaveData wave in in_floor_data.wavedata_list)
            {
                Param tmp;

                tmp = new Param();
                tmp.index_ = index++;
                // The server's event_type is stored unchanged, and both the switch below and the
                // scene list read it.
                tmp.type_ = wave.event_type;
                tmp.member_ = new int[] { (int)BattleDefine.POSITION_TYPE.ALLY_1P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_2P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_3P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_4P };
                tmp.map_name_ = string.Empty;
                tmp.adv_name_ = string.Empty;
                tmp.event_path_ = string.Empty;
                tmp.event_name_ = string.Empty;
                tmp.camera_pos_ = new Vector3(0.0f, 0.0f, 0.0f);
                tmp.camera_rot_ = new Vector3(0.0f, 0.0f, 0.0f);
                tmp.camera_field_ = 0.0f;
                tmp.is_load_ = false;

                // Types 4, 5 and 6 run identical code. Each takes the category and map at
                // shareCategory, records that index in cam_rand_, then steps shareCategory round
                // the list. For example, three categories and a start of 2 give event waves 2, 0,
                // 1, 2.
                switch (tmp.type_)
                {
                    case 4:
                        if (event_data != null)
                        {
                            tmp.event_data_ = event_data;
                            tmp.category_id_ = event_data.category_id[shareCategory];
                            // map_name is read at the same index as category_id, so the event's
                            // map_name array must be at least as long as its category_id array.
                            tmp.map_name_ = event_data.map_name[shareCategory];
                            tmp.cam_rand_ = shareCategory;
                            shareCategory++;
                            // The modulo wraps the index back to 0 after the last category, so
                            // consecutive event waves cycle through all categories before any
                            // category repeats.
                            shareCategory %= event_data.category_id.Length;
                        }
                        else
                        {
                            // Without event data the entry keeps its empty map name and zero
                            // category, and only a log line records the case.
                            UnityEngine.Debug.Log("Not Event Data Error!!");
                        }
                        break;
                    case 5:
                        if (event_data != null)
                        {
                            tmp.event_data_ = event_data;
                            tmp.category_id_ = event_data.category_id[shareCategory];
                            tmp.map_name_ = event_data.map_name[shareCategory];
                            tmp.cam_rand_ = shareCategory;
                            shareCategory++;
                            shareCategory %= event_data.category_id.Length;
                        }
                        else
                        {
                            UnityEngine.Debug.Log("Not Event Data Error!!");
                        }
                        break;
                    case 6:
                        if (event_data != null)
                        {
                            tmp.event_data_ = event_data;
                            tmp.category_id_ = event_data.category_id[shareCategory];
                            tmp.map_name_ = event_data.map_name[shareCategory];
                            tmp.cam_rand_ = shareCategory;
                            shareCategory++;
                            shareCategory %= event_data.category_id.Length;
                        }
                        else
                        {
                            UnityEngine.Debug.Log("Not Event Data Error!!");
                        }
                        break;
                    // Wave, Boss, 30 and 40 each add one to quest_battle_wave_max, which this
                    // method only increments. quest_wave_max, set above, counts every wave of any
                    // type.
                    case (int)SMType.Event.Wave: //ウェイブ
                    case (int)SMType.Event.Boss: //ボス
                    case 30:
                    case 40:
                        quest_data.quest_battle_wave_max++;
                        break;
                    default:
                        break;
                }

                param_.Add(tmp);
            }

            // The closing entry is built like the opening one and takes the next index.
            param = new Param();
            param.index_ = index++;
            param.type_ = 0;
            param.member_ = new int[] { (int)BattleDefine.POSITION_TYPE.ALLY_1P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_2P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_3P,
                                        (int)BattleDefine.POSITION_TYPE.ALLY_4P };
            param.map_name_ = string.Empty;
            param.adv_name_ = string.Empty;
            param.event_path_ = string.Empty;
            param.event_name_ = string.Empty;
            param.camera_pos_ = new Vector3(0.0f, 0.0f, 0.0f);
            param.camera_rot_ = new Vector3(0.0f, 0.0f, 0.0f);
            param.camera_field_ = 0.0f;
            param.is_load_ = false;
            param_.Add(param);
        }

        // バトルの初回開始情報.
        BattleDataSystem battle_data = game_system_.data_system.battle_data_system;
        // 結果情報のリセット
        battle_data.ResetResultParam();
        // Cleared here and set again only if some enemy in the lists below has is_boss 2.
        battle_data.is_special_mission = false;

        // With enemies, one EnemyParty is built per set list, in order. enemy_param_org is cleared
        // first, so parties left over from an earlier floor do not remain.
        if (in_floor_data.enemy_list.Count > 0)
        {
            // Webクライアントからの認証完了後の後送でクライアントがバトルを開始するパータン
            battle_data.enemy_param_org.Clear();
            for (int i = 0; i < in_floor_data.enemy_list.Count; i++)
            {
                WebClient.Struct.EnemySetListData data = in_floor_data.enemy_list[i];

                EnemyParty enemy_party = new EnemyParty();

                // Slot of the enemy within this set, counted from 0. It is raised after the boss
                // checks, so boss_id records 0-based slots. For example, is_boss values 0, 1, 2
                // give boss_id [1, 2] and set is_special_mission.
                int index = 0;

                foreach (WebClient.Struct.EnemyIdData boss_data in data.set_list)
                {
                    // データが追加されていくのはクエストの進行でWebから受け取ったデータだからです
                    // 戦闘データもクエストと一緒で逐次的にデータを追加していく仕様です
                    if (boss_data.is_boss == 1 || boss_data.is_boss == 2)
                    {
                        // is_boss 1 and 2 both mark a boss slot; only 2 additionally sets the
                        // special-mission flag below.
                        enemy_party.boss_id.Add(index);
                    }

                    if (boss_data.is_boss == 2)
                    {
                        battle_data.is_special_mission = true;
                    }

                    index++;
                    // id, level, attribute and drop material are appended together, so these four
                    // lists stay aligned slot for slot with the set list.
                    enemy_party.enemy_id_list.Add(boss_data.enemy_id);
                    // Level and attribute come from the local dictionary by enemy id, not from the
                    // floor data.
                    enemy_party.enemy_level_list.Add(game_system_.data_system.dictionary_data_system.GetEnemyLevel(boss_data.enemy_id));
                    enemy_party.enemy_attribute_list.Add(game_system_.data_system.dictionary_data_system.GetEnemyAttribute(boss_data.enemy_id));
                    enemy_party.drop_stone_list.Add(boss_data.drop_material);

                    // An enemy with no drops still adds one DropItem holding 0 for id, rarity and
                    // count, so each enemy adds at least one entry. An enemy with k drops adds k
                    // entries, one DropItem each.
                    if (boss_data.drop_item_list.Count == 0)
                    {
                        // 空で格納するので　とりあえず0を入れておく
                        BattleParam.DropItem dummyitem = new BattleParam.DropItem();
                        int item = 0;

                        dummyitem.item_id.Add(item);
                        dummyitem.reality.Add(item);
                        dummyitem.item_count.Add(item);

                        enemy_party.drop_item_list.Add(dummyitem);
                    }
                    else
                    {
                        // Every server drop becomes its own DropItem holding a single id, rarity
                        // and count.
                        foreach (WebClient.Struct.GetItemData item_data in boss_data.drop_item_list)
                        {
                            BattleParam.DropItem drop_item = new BattleParam.DropItem();

                            drop_item.item_id.Add(item_data.drop_id);
                            drop_item.reality.Add(item_data.rarity);
                            drop_item.item_count.Add(item_data.drop_cnt);

                            enemy_party.drop_item_list.Add(drop_item);
                        }
                    }
                }

                // Parties are added in server order, so enemy_param_org's order follows
                // enemy_list.
                battle_data.enemy_param_org.Add(enemy_party);
            }

            // kNONE is stored when the floor has enemies. The else branch stores kCLEAR for floors
            // that have none.
            battle_data.battle_result.result = BattleDataSystem.BATTLE_RESULT.kNONE;
        }
        else
        {
            // ウェーブ戦が無く、アドベンチャーだけの場合
            battle_data.battle_result.result = BattleDataSystem.BATTLE_RESULT.kCLEAR;
        }

        // The scene list is rebuilt from nothing: an optional opening adventure, the quest and
        // battle sequence, then the result scene. For example, with start and end adventures,
        // waves [Wave, 4, Boss], only before_boss_adv set and the NORMAL type, the list is
        // Adventure, Quest, Battle, Quest, Adventure, Battle, Quest, Adventure, QuestResult.
        quest_data.is_quest = true;
        quest_data.scene_count = 0;
        quest_data.scene_list.Clear();

        if (in_floor_data.start_adv != 0)
        {
            // 開始アドベンチャー
            AdventureDataSystem adventure_data = game_system_.data_system.adventure_data_system;

            // Only the opening adventure's file is chosen here, and the mission type decides
            // between the event and main story folders.
            int type = Seven.ID_Kind.Mission.ReturnTypeNumber(in_mission_id);
            if (type == 4)
            {
                // start_adv is padded to four digits and split into two halves, each parsed and
                // reformatted to three digits. For example, 1203 gives 012 and 003, so
                // story_event_012_003.event. For string arguments the {0:000} specifiers below
                // have no effect; the padding comes from ToString("000") here.
                string episode_id = int.Parse(in_floor_data.start_adv.ToString("0000").Substring(0,2)).ToString("000");
                string event_num = int.Parse(in_floor_data.start_adv.ToString("0000").Substring(2, 2)).ToString("000");


                adventure_data.adventure_path = "data/story/event/";
                adventure_data.adventure_file = string.Format("story_event_{0:000}_{1:000}.event", episode_id, event_num );
                adventure_data.voice_id = 0;
            }
            else
            {

                // Here the halves stay as two-character strings, and the D2 specifiers are ignored
                // for string arguments, so 1203 gives story_main_12_03.event with voice_id 1203.
                string episode_id = in_floor_data.start_adv.ToString("0000").Substring(0,2);
                string event_num = in_floor_data.start_adv.ToString("0000").Substring(2, 2);

                adventure_data.adventure_path = "data/story/main/";
                adventure_data.adventure_file = string.Format("story_main_{0:D2}_{1:D2}.event", episode_id, event_num);
                adventure_data.voice_id = in_floor_data.start_adv;
            }
            // Added before any quest scene, so whenever start_adv is nonzero the list starts with
            // this adventure.
            quest_data.scene_list.Add("Adventure");
        }

        if (in_floor_data.wavedata_list.Count > 0)
        {
            // Quest opens the wave part of the list, and each Wave or Boss below returns to Quest
            // after its battle.
            quest_data.scene_list.Add("Quest");

            // バトルとアドベンチャーを振り分けて情報が入っているのでそれにしたがって順次パネルとして割り当てる
            foreach (WebClient.Struct.WaveData wave in in_floor_data.wavedata_list)
            {
                // Only Wave and Boss add scenes. Event types 4 to 6 add none, and neither do types
                // 30 and 40, even though those were counted as battle waves above.
                switch (wave.event_type)
                {
                    case (int)SMType.Event.Wave: //ウェイブ
                        quest_data.scene_list.Add("Battle");
                        quest_data.scene_list.Add("Quest");
                        break;

                    case (int)SMType.Event.Boss: //ボス
                        // The before and after boss adventures only add scene slots; this method
                        // does not set their files.
                        if (in_floor_data.before_boss_adv != 0)
                        {
                            // ボス登場前アドベンチャー
                            quest_data.scene_list.Add("Adventure");
                        }

                        // Each boss adds exactly one Battle, with any configured adventures
                        // directly before and after it.
                        quest_data.scene_list.Add("Battle");

                        if (in_floor_data.after_boss_adv != 0)
                        {
                            // ボス退場後アドベンチャー
                            quest_data.scene_list.Add("Adventure");
                        }

                        quest_data.scene_list.Add("Quest");
                        break;
                    
                    default:
                        break;
                }
            }

            // The closing adventure goes after the last Quest and before the result scene.
            if (in_floor_data.end_adv != 0)
            {
                quest_data.scene_list.Add("Adventure");
            }

            // As in SetParam, is_result depends only on whether the floor had waves.
            quest_data.is_result = true;
        }
        else
        {
            quest_data.is_result = false;
        }

        // As in SetParam, the last scene depends on battle_type, and any other type adds nothing.
        switch (battle_data.battle_type)
        {
            case BattleDataSystem.BATTLE_TYPE.NORMAL:
                quest_data.scene_list.Add("QuestResult");
                break;
            case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
                quest_data.scene_list.Add("SpeedrunResult");
                break;
            case BattleDataSystem.BATTLE_TYPE.ARENA:
                quest_data.scene_list.Add("Menu_Arena");
                break;
        }
    }

    /// <summary>
    /// Walks the event's categories in a circle from in_category_start, at most once round. It
    /// returns the first CategoryParam that GetCategoryData finds for the character's personality,
    /// the party size, the type and the event's depth, and skips ids of 0.
    /// </summary>
    public QuestEventData.CategoryParam GetCategoryParam(QuestEventData.Event in_event_data, int in_category_start, int in_party_num, int in_character_id, int in_type, out int out_category_end)
    {
        QuestDataSystem quest_data = game_system_.data_system.quest_data_system;

        for (int i = 0; i < in_event_data.category_id.Length; i++)
        {
            // The modulo brings a start past the end back inside the array. out_category_end gets
            // the start value before it advances, so it names the slot that produced the result;
            // on the first pass this is the caller's value, not reduced.
            int index = (in_category_start % in_event_data.category_id.Length);
            int id = in_event_data.category_id[index];

            out_category_end = in_category_start;
            in_category_start++;
            in_category_start %= in_event_data.category_id.Length;

            // Example: ids [5, 0, 8] with start 1. Slot 1 holds 0 and is skipped; slot 2 gives id
            // 8, and if that yields a param, out_category_end is 2.
            if (0 == id) { continue; }

            // The character's dictionary entry is looked up again for each non-zero category, to
            // read its personality.
            DictionaryCharacter data = game_system_.data_system.dictionary_data_system.GetCharacterDictionary(in_character_id);
            QuestEventData.CategoryParam param = quest_data.GetCategoryData(id, in_type, in_event_data.depth, in_party_num, (int)data.personality, in_character_id);

            // A null from GetCategoryData moves the search on to the next slot rather than ending
            // it.
            if (param != null)
            {
                return param;
            }
        }

        // When nothing matches, in_category_start has advanced Length times and so equals the
        // start reduced modulo Length. With an empty category_id the loop never runs and the
        // caller's value comes back unchanged.
        out_category_end = in_category_start;
        return null;
    }

    /// <summary>
    /// Assigned in Start and null until then.
    /// </summary>
    private GameSystem game_system_;
    /// <summary>
    /// Backs is_load. It is false on creation and during loadCoroutine's wait.
    /// </summary>
    private bool is_load_;
    /// <summary>
    /// Entries of the current quest, rebuilt by SetParam or SetWaveData and exposed by reference
    /// through param.
    /// </summary>
    private List<Param> param_ = new List<Param>();
}
