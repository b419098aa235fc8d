/*
 * Starts a quest on Start. It sends the mission id, party and friend data from the quest data
 * system, polls each frame until the request ends, and then moves to Success or Failure.
 */
using UnityEngine;
using System.Collections;
using Quest;

public class MenuMissionStartQuestAPI : MenuPrefabBase
{
    GameSystem game_system_;

    questStartAPI quest_start_api_ = new questStartAPI();

    void Start()
    {
        // Must be set before Request reads the quest data. Calling Request before Start would
        // dereference a null game_system_.
        game_system_ = GameSystem.instance;
        StartCoroutine(QuestStartCoroutine());
    }

    public void Request()
    {
        QuestDataSystem quest_data = game_system_.data_system.quest_data_system;

        int mission_id = quest_data.mission_id;
        int party = quest_data.party;
        string friend = quest_data.friend_data;

        quest_start_api_.Request(mission_id, party, friend, 7);
    }

    private IEnumerator QuestStartCoroutine()
    {
        Request();

        while (true)
        {
            if (quest_start_api_.is_end)
            {
                break;
            }
            yield return null;
        }

        if (!quest_start_api_.is_error)
        {
            NextState("Success");
        }
        else
        {
            NextState("Failure");
        }

        yield return null;
    }
}
