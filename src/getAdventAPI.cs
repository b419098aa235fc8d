/*
 * Fetches the advent story list and converts it into dictionary-style story and chapter records,
 * which Success stores on mission_system together with recieved_time. For each story, Success
 * builds a story record and then one chapter record per chapter. The nested helpers copy every
 * difficulty, section and enemy into the chapter record. Two fields carry state between the
 * helpers: story_id is the current story index, and adventure_number numbers the special sections
 * within a story. The order in which Success sets and advances them decides the ids and labels
 * each record receives.
 */
using System.Collections.Generic;

public class getAdventAPI  : MenuAPIBase<WebClient.API.mission.getAdventResponse, WebClient.API.mission.getAdventAPI>
{	
    /// <summary>
    /// Index of the story being converted; SetStoryData and SetChapterData copy it into their
    /// records, so it must be current before they are called.
    /// </summary>
    int     story_id;
    /// <summary>
    /// Running counter for type-7 sections, read and advanced by SetSectionArray and reset to 1 at
    /// the start of each story.
    /// </summary>
    int     adventure_number    = 1;

    public void Request ()
    {
		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(session_id);
    }

	protected override void Success(WebClient.API.mission.getAdventResponse res)
	{
        base.Success(res);
		// An empty story list is only logged; the mission_system fields are still replaced with
		// empty lists below.
		if (res.story_list.Count == 0)
		{
            UnityEngine.Debug.Log("データにエラーがありそうです");
		}

        MissionSystem mission_system                                = GameSystem.instance.data_system.mission_system;

        System.Collections.Generic.List<DictionaryStoryData>        adv_story_list      = new System.Collections.Generic.List<DictionaryStoryData>();
        System.Collections.Generic.List<DictionaryChapterData>      adv_chapter_list    = new System.Collections.Generic.List<DictionaryChapterData>();

        DictionaryStoryData       adv_story_data      = new DictionaryStoryData();
        DictionaryChapterData     adv_chapter_data    = new DictionaryChapterData();

        // Stories are numbered from zero in response order, e.g. the first story and all its
        // chapters get story_id 0 and the third gets 2.
        story_id = 0;

        foreach (WebClient.Struct.StoryData data in res.story_list)
        {
            adv_story_data          = new DictionaryStoryData();
            adv_story_data          = SetStoryData(data);
            adv_story_list.Add(adv_story_data);

            // Resetting here makes the two-digit labels restart at "01" in each story, while still
            // counting across all of that story's chapters and difficulties.
            adventure_number        = 1;

            foreach (WebClient.Struct.ChapterData c_data in data.chapter_list)
            {
                adv_chapter_data    = new DictionaryChapterData();
                adv_chapter_data    = SetChapterData(c_data);
                adv_chapter_list.Add(adv_chapter_data);
            }
            // Advanced only after the chapter loop, so a story and its chapters share one
            // story_id.
            story_id++;
        }

        // Chapters from all stories go into one flat list; their story_id tells which story each
        // belongs to.
        mission_system.advent_story_data            = adv_story_list;
        mission_system.advent_chapter_data          = adv_chapter_list;
        mission_system.get_advent_data_time_        = recieved_time;
	}

    public DictionaryStoryData SetStoryData(WebClient.Struct.StoryData dic_data)
    {
        DictionaryStoryData             dic_data_       = new DictionaryStoryData();

        // Relies on Success having set story_id before this call.
        dic_data_.story_id      = story_id;

        foreach (WebClient.Struct.ChapterData chapter_data in dic_data.chapter_list)
        {
            // The chapter id comes from the mission id of the first section of the first
            // difficulty, so every chapter needs at least one difficulty with at least one
            // section, or this indexing throws.
            int             mission_id          = chapter_data.difficulty[0].secsion_list[0].mission_id;
            int             event_number        = Seven.ID_Kind.Mission.ReturnEventNumber((int)mission_id);
			dic_data_.chapter_id.Add(event_number);
        }
		// The banner is always left empty, while title, sub_title and gradation are copied from
		// the response.
		dic_data_.title           = dic_data.title;
		dic_data_.sub_title       = dic_data.sub_title;
		dic_data_.banner          = string.Empty;
        dic_data_.gradation       = dic_data.gradation;

        return dic_data_;
    }

    public DictionaryChapterData SetChapterData(WebClient.Struct.ChapterData dic_data)
    {
        DictionaryChapterData           dic_data_       = new DictionaryChapterData();

        dic_data_.story_id          = story_id;

        // Same derivation as in SetStoryData, so each chapter_id here equals the matching entry in
        // its story's chapter_id list.
        int             mission_id          = dic_data.difficulty[0].secsion_list[0].mission_id;
        int             event_number        = Seven.ID_Kind.Mission.ReturnEventNumber((int)mission_id);

        dic_data_.chapter_id        = event_number;
        dic_data_.title             = dic_data.title;
        dic_data_.banner            = string.Empty;
        dic_data_.transition_flag   = dic_data.transition_flag;
        dic_data_.event_item_list   = dic_data.event_item_list;
        dic_data_.manage_shop_id    = dic_data.manage_shop_id;
        dic_data_.event_flag        = dic_data.event_flag;

        // Appends to the chapter's difficulty list and does not clear it first, relying on the
        // record being newly created above.
        SetSectionArray(dic_data_, dic_data.difficulty);

        return dic_data_;
    }

    /// <summary>
    /// Converts each difficulty into a section array, keeping the response order of both
    /// difficulties and sections.
    /// </summary>
    private void SetSectionArray(DictionaryChapterData chapter_data, System.Collections.Generic.List<WebClient.Struct.SectionArray> difficulty)
    {
        DictionarySectionArray          dic_array       = new DictionarySectionArray();
        DictionarySectionData           dic_data        = new DictionarySectionData();

        foreach (WebClient.Struct.SectionArray array in difficulty)
        {
            dic_array       = new DictionarySectionArray();

            foreach (WebClient.Struct.SectionData data in array.secsion_list)
            {
                dic_data                    = new DictionarySectionData();

                dic_data.mission_id         = data.mission_id;
                dic_data.name               = data.name;
                dic_data.type               = data.type;
                dic_data.rank               = data.rank;
                dic_data.stamina            = data.stamina;
                dic_data.exp                = data.exp;
                dic_data.remain_time        = data.remain_time;
                dic_data.gradation          = data.gradation;
                dic_data.status             = data.status;
                dic_data.nodeath_reward.id  = data.nodeath_reward.id;
                dic_data.nodeath_reward.cnt = data.nodeath_reward.cnt;

                // Only sections of type 7 get a label. For example, the third type-7 section in a
                // story, even if it is in a later chapter, gets "03"; other sections leave
                // adventure_number unset.
                if (data.type == 7)
                {
                    dic_data.adventure_number       = string.Format("{0:D2}", adventure_number);
                    adventure_number++;
                }

                // Enemies are attached before the section is added, so each section is complete
                // when it enters the array.
                SetEnemyList(dic_data, data.enemy_list);

                dic_array.secsion_list.Add(dic_data);
            }
            chapter_data.difficulty.Add(dic_array);
        }
    }

    private void SetEnemyList(DictionarySectionData section_data, System.Collections.Generic.List<WebClient.Struct.EnemyInfo> data_list)
    {
        DictionaryEnemyInfo            dic_data        = new DictionaryEnemyInfo();

        foreach (WebClient.Struct.EnemyInfo data in data_list)
        {
            dic_data            = new DictionaryEnemyInfo();
            dic_data.enemy_id   = data.enemy_id;
            dic_data.is_boss    = data.is_boss;

            // Drop ids are copied one by one into the new record's own list rather than sharing
            // the response list.
            foreach (int id_ in data.drop_item_list)
            {
                dic_data.drop_item_list.Add(id_);
            }

            section_data.enemy_list.Add(dic_data);
        }
    }

}
