/*
 * Sends a reset request for the characters that the home resource manager lists as new, waits
 * until it ends, and moves to Success or Failure. The work starts in OnSpawned; Start does
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using WebClient;

public class MenuGetResetNewCharacterAPI : MenuPrefabBase
{
    getResetNewCharacterAPI getResetNewCharacterAPI_ = new getResetNewCharacterAPI();

    List<int> reset_character_id = new List<int>();

    void Start()
    {

    }

    void OnSpawned()
    {
        StartCoroutine(GetAllInventoryCoroutine());
    }

    public void Request()
    {
        string new_character_list = string.Empty;

        List<string> new_character_strings = new List<string>();

        List<int> new_character_ids = GameSystem.instance.home_resources_manager.GetNewCharacterList();
        // The id list is rebuilt on each call, with duplicates removed and first-seen order kept.
        // For example, ids 5, 3, 5 become 5, 3 and the request string "5,3".
        reset_character_id.Clear();
        foreach (var _i in new_character_ids)
        {
            if (reset_character_id.Contains(_i) == false)
            {
                reset_character_id.Add(_i);
            }
        }

        new_character_strings.Clear();
        foreach(var _i in reset_character_id)
        {
            new_character_strings.Add(_i.ToString());
        }
        // An empty new-character list produces an empty request string.
        new_character_list = string.Join(",", new_character_strings.ToArray());

        getResetNewCharacterAPI_.Request(new_character_list);
    }

    private IEnumerator GetAllInventoryCoroutine()
    {
        Request();

        while (true)
        {
            if (getResetNewCharacterAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        if (!getResetNewCharacterAPI_.is_error)
        {
            NextState("Success");
        }
        else
        {
            NextState("Failure");
        }
    }
}
