using UnityEngine;
using System.Collections;
using Fingers;
using Quest;

#if ENABLE_IOS_APP_REVIEW
using UnityEngine.iOS;
#endif // ENABLE_IOS_APP_REVIEW

public class MenuGetOpenedListAPI : MenuPrefabBase
{
    getOpenedQuestAPI getOpenedQuestAPI_ = new getOpenedQuestAPI();
    
    void Start()
    {
        StartCoroutine(GetOpenMissionCoroutine());
    }

    public void Request()
    {
        getOpenedQuestAPI_.Request();
    }

    private IEnumerator GetOpenMissionCoroutine()
    {
        Request();

        while (true)
        {
            if(getOpenedQuestAPI_.is_end)
                break;
            yield return null;
        }

        MissionMain mc = mission_main;
        mc.mission_system.mission_status = getOpenedQuestAPI_.mission_status;

        if (getOpenedQuestAPI_.is_error)
        {
            NextState("Failure");
        }
        else
        {
            DataSystem data = GameSystem.instance.data_system;

            if (Seven.GetDictionaryKind(data.quest_data_system.mission_id) == (int)MissionManager.SPEED_RUN_MISSION)
            {
                data.quest_data_system.mission_id = 0;
            }

            if (data.menu_system.show_schedule == true)
            {
                GameSystem.instance.loading_tips_ctrl.stop();
                NextState("Schedule");
            }
            else if (data.quest_data_system.mission_id == 0)
            {
                NextState("Success");
            }
            else
            {
                DictionaryStoryData next_story_dic;
                DictionaryChapterData next_chapter_dic;
                
                int mission = data.quest_data_system.mission_id;

                int kind = Seven.ID_Kind.Mission.ReturnTypeNumber(mission);
                int story = Seven.ID_Kind.Mission.ReturnStoryNumber(mission);
                int chapter = Seven.ID_Kind.Mission.ReturnChapterNumber(mission);
                int section = Seven.ID_Kind.Mission.ReturnSectionNumber(mission);

                if (kind == (int)MissionManager.MISSION_KIND.STORY)
                {
                    DictionaryStoryData story1_dic = data.dictionary_data_system.GetStoryDataDictionary(story);
                    DictionaryChapterData story1_chapter_dic = data.dictionary_data_system.GetChapterDataDictionary(story, story1_dic.chapter_id[chapter - 1]);
                    var story1_list = story1_chapter_dic.difficulty[0].secsion_list;

                    if (section == Seven.ID_Kind.Mission.ReturnSectionNumber(story1_list[story1_list.Count - 1].mission_id))
                    {
                        if (chapter != story1_dic.chapter_id[story1_dic.chapter_id.Count - 1])
                        {
                            chapter += 1;
                            next_chapter_dic = data.dictionary_data_system.GetChapterDataDictionary(story, story1_dic.chapter_id[chapter - 1]);
                            var next1_list = next_chapter_dic.difficulty[0].secsion_list;
                            foreach (var open_mission in getOpenedQuestAPI_.response.mission_ids)
                            {
                                if (open_mission.released_id == next1_list[0].mission_id)
                                {
                                    if (open_mission.status != 2 && open_mission.status != 3)
                                    {
                                        data.quest_data_system.mission_id = open_mission.released_id;
                                        mc.select_mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber(open_mission.released_id);
                                        mc.select_story_id = Seven.ID_Kind.Mission.ReturnStoryNumber(open_mission.released_id);
                                        mc.select_chapter_id = Seven.ID_Kind.Mission.ReturnChapterNumber(open_mission.released_id);
                                        mc.select_mission_id = Seven.ID_Kind.Mission.ReturnSectionNumber(open_mission.released_id);
                                    }
                                }
                            }
                        }
                        else
                        {
                            story += 1;
                            int count = data.dictionary_data_system.GetStoryCount();
                            if (story < count)
                            {
                                next_story_dic = data.dictionary_data_system.GetStoryDataDictionary(story);
                                next_chapter_dic = data.dictionary_data_system.GetChapterDataDictionary(story, next_story_dic.chapter_id[0]);
                                var next_list = next_chapter_dic.difficulty[0].secsion_list;
                                foreach (var open_mission in getOpenedQuestAPI_.response.mission_ids)
                                {
                                    if (open_mission.released_id == next_list[0].mission_id)
                                    {
                                        if (open_mission.status != 2 && open_mission.status != 3)
                                        {
                                            data.quest_data_system.mission_id = open_mission.released_id;
                                            mc.select_mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber(open_mission.released_id);
                                            mc.select_story_id = Seven.ID_Kind.Mission.ReturnStoryNumber(open_mission.released_id);
                                            mc.select_chapter_id = Seven.ID_Kind.Mission.ReturnChapterNumber(open_mission.released_id);
                                            mc.select_mission_id = Seven.ID_Kind.Mission.ReturnSectionNumber(open_mission.released_id);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (kind == (int)MissionManager.MISSION_KIND.DAILY)
                {
                    NextState("Success");
                }
                else
                {
                    switch (kind)
                    {
                        case (int)MissionManager.MISSION_KIND.EVENT:
                            {
                                mc.mission_type = MissionType.SpecialMission;
                                chapter = Seven.ID_Kind.Mission.ReturnEventNumber(mission);
                                GameSystem.instance.coroutine_manager.Run(WaitGetEventAPI(chapter));
                            }
                            break;
                        case (int)MissionManager.MISSION_KIND.ADVENT:
                            {
                                mc.mission_type = MissionType.AdventMission;
                                chapter = Seven.ID_Kind.Mission.ReturnEventNumber(mission);
                                GameSystem.instance.coroutine_manager.Run(WaitGetAdventAPI(chapter));
                            }
                            break;
                        default:
                            {
                                mc.mission_type = MissionType.StoryMission;
                                NextState("SelectChapter");
                            }
                            break;
                    }
                }
            }
        }
        yield return null;
    }

    private IEnumerator WaitGetAdventAPI(int chapter)
    {
        getAdventAPI api = new getAdventAPI();
        api.Request();
        while (true)
        {
            if(api.is_end)
                break;
            yield return null;
        }
        DictionaryChapterData dic = mission_system.GetAdventChapterDataDictionary(chapter);
        if (dic != null)
        {
            NextState("SelectChapter");
        }
        else
        {
            NextState("SelectStory");
        }
    }

    private IEnumerator WaitGetEventAPI(int chapter)
    {
        getEventMissionAPI api = new getEventMissionAPI();
        api.Request();
        while (true)
        {
            if (api.is_end)
                break;
            yield return null;
        }
        DictionaryChapterData dic = mission_system.GetEventChapterDataDictionary(chapter);

        
        if (dic != null)
        {
            NextState("SelectChapter");
        }
        else
        {
            NextState("SelectStory");
        }
    }

    MissionSystem mission_system { get { return GameSystem.instance.data_system.mission_system; } }

    MissionMain mission_main { get { return MenuMainBase.current_scene_main as MissionMain; } }
}
