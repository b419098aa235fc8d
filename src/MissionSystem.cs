/*
 * Holds mission and event data received elsewhere: boosts, release statuses, point rewards, and
 * story and chapter tables for both event and advent content, with lookups over them. The mission
 * kind is read from the third decimal digit of an id, and GetKindBoost, CheckMainMission and
 * CheckEventMission all use that digit. Section lookups walk chapters, then their difficulty
 * arrays, then each section list, matching mission_id.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class MissionSystem : MonoBehaviour
{
    /// <summary>
    /// Both times are public and are neither set nor read in this class.
    /// </summary>
    public float get_event_data_time_;          // ミッションイベントのデータ受信時間
    public float get_advent_data_time_;                // ストーリーのデータ受信時間

    #region Mission

    #region Status

    private int mission_stamina_;                   //ミッションスタミナ
    #endregion


    #region Boost

    /// <summary>
    /// Replaceable through the boost_data setter; GetKindBoost filters whatever list is current.
    /// </summary>
    private List<BoostData> boost_data_ = new List<BoostData>();        // ブースト情報

    public List<BoostData> boost_data
    {
        get { return boost_data_; }
        set { boost_data_ = value; }
    }

    /// <summary>
    /// ブーストデータ返し
    /// </summary>
    /// <param name="mission_kind"></param>
    public List<BoostData> GetKindBoost(string mission_kind)
    {
        // Builds a new list on each call, so callers may change it without touching boost_data_.
        List<BoostData> _retvalue = new List<BoostData>();
        string _id = string.Empty;

        foreach (var data in boost_data_)
        {
            // Ids shorter than three digits are skipped here instead of failing in Substring.
            if (data.target_id.ToString().Length >= 3)
            {
                // Takes the third digit as a string: for target_id 10234 the string is "10234" and
                // _id is "2", which matches mission_kind "2".
                _id = data.target_id.ToString().Substring(2, 1);

                //対象のみを返す
                if (mission_kind == _id)
                {
                    _retvalue.Add(data);
                }
            }
        }
        return _retvalue;
    }
    #endregion


    #region Status

    private List<ReleaseStatus> mission_status_ = new List<ReleaseStatus>();          //　クエストステータス解放

    public List<ReleaseStatus> mission_status
    {
        get { return mission_status_; }
        set { mission_status_ = value; }
    }

    #endregion

    #region PointReward

    private List<PointRewardList> point_reward_list_ = new List<PointRewardList>();  // ポイント報酬情報

    public List<PointRewardList> point_reward_list
    {
        get { return point_reward_list_; }
        set { point_reward_list_ = value; }
    }
    #endregion
    #endregion

    #region Event

    #region Story
    // ストーリーデータ
    [SerializeField]
    private List<DictionaryStoryData> event_story_data_ = new List<DictionaryStoryData>();

    public List<DictionaryStoryData> event_story_data
    {
        get { return event_story_data_; }
        set { event_story_data_ = value; }
    }


    public DictionaryStoryData GetEventStoryDataDictionary(int in_id)
    {
        // Find returns the first story with a matching story_id, or null after logging an error.
        DictionaryStoryData _data = event_story_data_.Find((DictionaryStoryData _s) => { return _s.story_id == in_id; });

        if (_data == null)
        {
            Debug.LogError("GetEventStoryData Find Error!! " + in_id.ToString());
        }

        return _data;
    }

    public int GetEventStoryCount()
    {
        int _counter = event_story_data_.Count;
        return _counter;
    }

    #endregion

    #region Chapter

    //チャプターデータ
    [SerializeField]
    private List<DictionaryChapterData> event_chapter_data_ = new List<DictionaryChapterData>();

    public List<DictionaryChapterData> event_chapter_data
    {
        get { return event_chapter_data_; }
        set { event_chapter_data_ = value; }
    }

    public DictionaryChapterData GetEventChapterDataDictionary(int chapter_id)
    {
        DictionaryChapterData _ret = null;

        // The loop runs to the end, so with duplicate chapter_id values the last match wins; no
        // match returns null with no log.
        foreach (DictionaryChapterData _data in event_chapter_data_)
        {
            if (_data.chapter_id == chapter_id)
            {
                _ret = _data;
            }
        }

        return _ret;
    }

    public int GetEventChapterCount()
    {
        int _counter = event_chapter_data_.Count;
        return _counter;
    }
    #endregion

    #region Section

    public DictionarySectionData GetEventSectionDataDictionary(int in_id)
    {
        DictionarySectionData _data = null;

        //  ストーリー＞チャプター＞セクション変化
        foreach (DictionaryChapterData chapter_data in event_chapter_data_)
        {
            foreach (DictionarySectionArray levels in chapter_data.difficulty)
            {
                foreach (DictionarySectionData section_data in levels.secsion_list)
                {
                    if (section_data.mission_id == in_id)
                    {
                        _data = section_data;
                        // break leaves only the innermost loop, so the search carries on through
                        // other difficulties and chapters, and a later section with the same
                        // mission_id replaces an earlier one.
                        break;
                    }
                }
            }
        }

        if (_data == null)
        {
            Debug.LogError("GetEventSectionData Find Error!! " + in_id.ToString());
        }

        return _data;
    }

    /// <summary>
    /// missionIDからストーリーIDを返す
    /// </summary>
    /// <param name="section_id">mission_id　下２桁は難易度の為1桁</param>
    public int GetEventStoryId(int section_id)
    {
        //  ストーリー＞チャプター＞セクション変化
        foreach (DictionaryChapterData chapter_data in event_chapter_data_)
        {
            foreach (DictionarySectionArray levels in chapter_data.difficulty)
            {
                foreach (DictionarySectionData section_data in levels.secsion_list)
                {
                    // Unlike the section lookup, this returns on the first match and gives the
                    // story_id of the chapter that holds it.
                    if (section_data.mission_id == section_id)
                    {
                        return chapter_data.story_id;
                    }
                }
            }
        }

        // 0 means no chapter contains the mission id.
        return 0;
    }
    #endregion

    #endregion

    #region Advent

    #region Story
    // ストーリーデータ
    [SerializeField]
    private List<DictionaryStoryData> advent_story_data_ = new List<DictionaryStoryData>();

    public List<DictionaryStoryData> advent_story_data
    {
        get { return advent_story_data_; }
        set { advent_story_data_ = value; }
    }


    public DictionaryStoryData GetAdventStoryDataDictionary(int in_id)
    {
        // Same lookup as GetEventStoryDataDictionary, but over the advent story list.
        DictionaryStoryData _data = advent_story_data_.Find((DictionaryStoryData _s) => { return _s.story_id == in_id; });

        if (_data == null)
        {
            Debug.LogError("GetAdventStoryData Find Error!! " + in_id.ToString());
        }

        return _data;
    }

    public int GetAdventStoryCount()
    {
        int _counter = advent_story_data_.Count;
        return _counter;
    }

    #endregion

    #region Chapter

    //チャプターデータ
    [SerializeField]
    private List<DictionaryChapterData> advent_chapter_data_ = new List<DictionaryChapterData>();

    public List<DictionaryChapterData> advent_chapter_data
    {
        get { return advent_chapter_data_; }
        set { advent_chapter_data_ = value; }
    }

    public DictionaryChapterData GetAdventChapterDataDictionary(int chapter_id)
    {
        DictionaryChapterData _ret = null;

        // The last matching advent chapter wins; the result is null if none matches, with nothing
        // logged.
        foreach (DictionaryChapterData _data in advent_chapter_data_)
        {
            if (_data.chapter_id == chapter_id)
            {
                _ret = _data;
            }
        }

        return _ret;
    }

    public int GetAdventChapterCount()
    {
        int _counter = advent_chapter_data_.Count;
        return _counter;
    }
    #endregion

    #region Section

    public DictionarySectionData GetAdventSectionDataDictionary(int in_id)
    {
        DictionarySectionData _data = null;

        //  ストーリー＞チャプター＞セクション変化
        foreach (DictionaryChapterData chapter_data in advent_chapter_data_)
        {
            foreach (DictionarySectionArray levels in chapter_data.difficulty)
            {
                foreach (DictionarySectionData section_data in levels.secsion_list)
                {
                    if (section_data.mission_id == in_id)
                    {
                        _data = section_data;
                        // As in the event version, this break ends only the section loop, so a
                        // later match overwrites _data.
                        break;
                    }
                }
            }
        }

        if (_data == null)
        {
            Debug.LogError("GetAdventSectionData Find Error!! " + in_id.ToString());
        }

        return _data;
    }

    /// <summary>
    /// missionIDからストーリーIDを返す
    /// </summary>
    /// <param name="section_id">mission_id　下２桁は難易度の為1桁</param>
    public int GetAdventStoryId(int section_id)
    {
        //  ストーリー＞チャプター＞セクション変化
        foreach (DictionaryChapterData chapter_data in advent_chapter_data_)
        {
            foreach (DictionarySectionArray levels in chapter_data.difficulty)
            {
                foreach (DictionarySectionData section_data in levels.secsion_list)
                {
                    if (section_data.mission_id == section_id)
                    {
                        // Returns at the first advent chapter holding the mission; 0 is returned
                        // if none does.
                        return chapter_data.story_id;
                    }
                }
            }
        }

        return 0;
    }
    #endregion

    #endregion

    #region Method

    //任意のミッションか
    public bool CheckMainMission(int id)
    {
        // With a preset set in the menu system, every id counts as a main mission and the digit is
        // not checked.
        bool set_preset = GameSystem.instance.data_system.menu_system.set_preset_;
        if (set_preset)
        {
            return true;
        }
        else
        {
            // Third decimal digit of id: for id 10534 it is 5, which returns true. Ids under three
            // digits make Substring throw.
            int _id = int.Parse(id.ToString().Substring(2, 1));
            switch (_id)
            {
                case 1:
                case 5:
                case 6:
                    return true;
                default:
                    return false;
            }
        }
    }

    //イベントのミッションか
    public bool CheckEventMission(int id)
    {
        // Only a third digit of 2 marks an event mission; for 10234 this returns true.
        int _id = int.Parse(id.ToString().Substring(2, 1));
        if (_id == 2)
        {
            return true;
        }
        return false;
    }

    //ミッションスタミナ（プレイヤーのスタミナ）
    public int mission_stamina
    {
        get { return mission_stamina_; }
        set { mission_stamina_ = value; }
    }

    #endregion

}
