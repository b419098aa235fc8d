/*
 * Loads party data for the party screen. Start picks the background music by battle type and
 * clears the arena defense flag outside arena battles. A coroutine then starts the loading
 * display, waits one frame, calls SetParam on PartyMain and calls GetParty. GetParty picks one of
 * three requests: the arena defense party, the speedrun party or the normal party. Each request is
 * polled every frame. On success the speedrun and normal results are copied into the current
 * PartyMain. The loading display then ends, and Success or Failure goes to that scene's state
 * controller. The follow coroutines fill the shared follow list in the same pattern.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Party;
using WebClient.API;
using WebClient.API.shop;

public class MenuGetPartyAPI : MenuPrefabBase
{
    /// <summary>
    /// Each request object belongs to this instance, so the public getters can still expose its
    /// results after the request has ended.
    /// </summary>
    getPartyAPI getPartyAPI_ = new getPartyAPI();

    getPartySpeedrunAPI getPartySpeedrunAPI_ = new getPartySpeedrunAPI();

    arenaGetDefensePartyAPI arenaGetDefensePartyAPI_ = new arenaGetDefensePartyAPI();

    FollowAPI.FollowingListAPI followingListAPI_ = new FollowAPI.FollowingListAPI();

    FollowAPI.RecommendedListAPI recommendedListAPI_ = new FollowAPI.RecommendedListAPI();

    getUserDataAPI getUserDataAPI_ = new getUserDataAPI();

    public getProductListResponse Response { get; private set; }

    public getPartyAPI getPartyAPI { get { return getPartyAPI_; } }

    public getPartySpeedrunAPI getPartySpeedrunAPI { get { return getPartySpeedrunAPI_; } }

    public arenaGetDefensePartyAPI arenaGetDefensePartyAPI { get { return arenaGetDefensePartyAPI_; } }

    public FollowAPI.FollowingListAPI followingListAPI { get { return followingListAPI_; } }

    public FollowAPI.RecommendedListAPI recommendedListAPI { get { return recommendedListAPI_; } }

    getUserDataAPI getUserDataAPI { get { return getUserDataAPI_; } }

    void Start()
    {
        // Speedrun battles fade in their own track. Every other battle type gets the mission
        // track, using the same fade arguments.
        if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_speedrun_0001", true, 15f);
        }
        else
        {
            GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_mission_0001", true, 15f);
        }

        // Because defense_team is cleared outside arena battles, GetParty can take the defense
        // path only when the battle type is arena and the flag was already set.
        if (GameSystem.instance.data_system.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.ARENA)
        {
            GameSystem.instance.data_system.arena_system.defense_team = false;
        }

        StartCoroutine(GetUserDataAPICoroutine());
    }

    private IEnumerator GetUserDataAPICoroutine()
    {
        GameSystem.instance.loading.play();

        // Delays SetParam and the request by one frame, until after the loading display has been
        // started.
        yield return null;

        // Requires an active object named PartyMain that has a PartyMain component.
        GameObject.Find("PartyMain").GetComponent<PartyMain>().SetParam();

        GetParty();
    }

    void GetParty()
    {
        DataSystem data_system = GameSystem.instance.data_system;

        // The defense flag is checked before the battle type, so it takes priority over the
        // speedrun and normal paths.
        if (data_system.arena_system.defense_team)
        {
            StartCoroutine(GetDefensePartyCoroutine());
        }
        else if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            StartCoroutine(GetSpeedrunPartyCoroutine());
        }
        else
        {
            StartCoroutine(GetPartyCoroutine());
        }
    }

    private IEnumerator GetDefensePartyCoroutine()
    {
        arenaGetDefensePartyAPI_.Request();

        while (true)
        {
            if (arenaGetDefensePartyAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        // One more frame passes after the request ends before its results are read.
        yield return null;

        // Defense results are not copied into PartyMain here. They stay on the request object,
        // which the arenaGetDefensePartyAPI getter exposes.
        if (!arenaGetDefensePartyAPI_.is_error)
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Success");
        }
        else
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Failure");
        }
    }

    private IEnumerator GetSpeedrunPartyCoroutine()
    {
        getPartySpeedrunAPI_.Request();

        while (true)
        {
            if (getPartySpeedrunAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        if (!getPartySpeedrunAPI_.is_error)
        {
            // This is a direct cast, so it throws InvalidCastException if the current scene main
            // is not a PartyMain.
            PartyMain mc = (PartyMain)MenuMainBase.current_scene_main;

            mc.party_data_list_ = getPartySpeedrunAPI_.party_data_list;
            mc.preset_data_ = getPartySpeedrunAPI_.preset_data_;

            // The clones are appended to base_preset_data_, which is not cleared first, so any
            // entries it already held remain.
            foreach (MenuPartyPresetData preset in mc.preset_data_)
            {
                mc.base_preset_data_.Add(preset.Clone());
            }
            // The preset to select is the last preset number returned by the request.
            mc.select_preset_ = getPartySpeedrunAPI_.last_preset_num_;

            GameSystem.instance.loading.end();
            SendMessageToState("Success");
        }
        else
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Failure");
        }
    }

    private IEnumerator GetPartyCoroutine()
    {
        // Builds the mission argument in GetPartyRequest and sends it. Only getPartyAPI_ is polled
        // below.
        GetPartyRequest();

        while (true)
        {
            if (getPartyAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        if (!getPartyAPI_.is_error)
        {
            PartyMain mc = (PartyMain)MenuMainBase.current_scene_main;

            mc.party_data_list_ = getPartyAPI_.party_data_list;
            mc.preset_data_ = getPartyAPI_.preset_data_;

            foreach (MenuPartyPresetData preset in mc.preset_data_)
            {
                mc.base_preset_data_.Add(preset.Clone());
            }
            mc.select_preset_ = getPartyAPI_.last_preset_num_;

            GameSystem.instance.loading.end();
            SendMessageToState("Success");
        }
        else
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Failure");
        }
    }

    private void GetPartyRequest()
    {
        // The mission argument is 0 when a preset is being set or the battle is arena. It is 1000
        // when the mission's type number is 1, 5 or 6. Otherwise it is the mission id itself. For
        // example, a mission with type number 5 is sent as 1000.
        int mission = GameSystem.instance.data_system.quest_data_system.mission_id;

        // Preset setup is checked first, so it overrides both the arena check and the type check.
        if (GameSystem.instance.data_system.menu_system.set_preset_)
        {
            mission = 0;
        }
        else if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
        {
            mission = 0;
        }
        else if (CheckMainMission(mission))
        {
            mission = 1000;
        }

        getPartyAPI_.Request(mission);
    }

    /// <summary>
    /// True only when ReturnTypeNumber gives 1, 5 or 6 for the id.
    /// </summary>
    bool CheckMainMission(int id)
    {
        switch (Seven.ID_Kind.Mission.ReturnTypeNumber(id))
        {
            case 1:
            case 5:
            case 6:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Requests the following list with arguments 0, 10 and true. On success it stores the list and
    /// chains to the recommended request. On error it ends the loading display and reports Failure.
    /// </summary>
    private IEnumerator GetFollowCoroutine()
    {
        followingListAPI_.Request(0, 10, true);

        while (true)
        {
            if (followingListAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        if (!followingListAPI_.is_error)
        {
            GameSystem.instance.data_system.menu_system.follow_list = followingListAPI_.response.ToCastedList();

            // follow_num_ is taken before the recommended entries are appended, so it counts only
            // the followed users.
            GameSystem.instance.data_system.menu_system.follow_num_ = GameSystem.instance.data_system.menu_system.follow_list.Count;

            StartCoroutine(GetRecommendedCoroutine());
        }
        else
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Failure");
        }
    }

    private IEnumerator GetRecommendedCoroutine()
    {
        recommendedListAPI_.Request(0, 10);

        while (true)
        {
            if (recommendedListAPI_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        if (!recommendedListAPI_.is_error)
        {
            // Recommended users are appended after the followed users in the same follow_list.
            foreach (FollowAPI.FollowCommonData data in recommendedListAPI_.response.ToCastedList())
            {
                GameSystem.instance.data_system.menu_system.follow_list.Add(data);
            }

            GameSystem.instance.loading.end();
            SendMessageToState("Success");
        }
        else
        {
            GameSystem.instance.loading.end();
            SendMessageToState("Failure");
        }
    }

    /// <summary>
    /// Uses an as-cast. If the current scene main is not a PartyMain, the message is dropped and no
    /// state change happens.
    /// </summary>
    void SendMessageToState(string msg)
    {
        PartyMain mc = MenuMainBase.current_scene_main as PartyMain;
        if (mc != null)
        {
            mc.state_ctrl.NextCallback(msg);
        }
    }
}
