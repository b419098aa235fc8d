/*
 * Sends the end-of-floor speedrun result and, on success, clears the battle backup state and
 * copies rewards and battle statistics into the shared speedrun result data. The next floor id
 * goes to the quest data system, and the total speedrun points are added to the user's run points.
 * Only a WIN result also merges the dropped items into the running item list. The is_success flag
 * is cleared before each request and set only at the end of Success, so readers can tell whether
 * the latest result has been applied.
 */
using tm.Extensions;
using UnityEngine;
using WebClient.API.quest;
using WebClient.Enum.SpeedrunPotassiumStatus;
using WebClient.Struct;

public class speedRunResultAPI : MenuAPIBase<speedRunResultResponse, WebClient.API.quest.speedRunResultAPI>
{
    public void Request(string in_session_id, string in_mission_action, int result_status)
    {
        Initialize();

        GameSystem.instance.data_system.speedrun_system.is_success = false;
        API_.Request(in_session_id, in_mission_action, result_status);
    }

    protected override void Success(speedRunResultResponse res)
    {
        base.Success(res);

        // Clears the in-battle flag and the revenge flag and saves them, so the finished battle is
        // not treated as one to restore.
        GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag(BACKUP_SCENE.NONE);
        GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(false);
        GameSystem.instance.backup_system.battle_backup_system_.SaveParam();

        if (res.result == 0)
        {
            string str = string.Empty;
            str += "データにエラーがありそうです\n";
            str += res.result.ToString() + "\n";

            Debug.Log(str.Red().Large());
        }

        var dataSystem = GameSystem.instance.data_system;
        // The next floor becomes the mission id for the following quest.
        dataSystem.quest_data_system.mission_id = res.next_floor;

        dataSystem.speedrun_system.result_data.get_exp = res.exp;
        dataSystem.speedrun_system.result_data.total_exp = res.total_exp;
        dataSystem.speedrun_system.result_data.rank_up = res.rank_up;
        dataSystem.speedrun_system.result_data.get_point = res.point;
        dataSystem.speedrun_system.result_data.speed_bonus = res.speed_bonus;
        dataSystem.speedrun_system.result_data.chain_bonus = res.chain_bonus;
        dataSystem.speedrun_system.result_data.damage_bonus = res.damage_bonus;
        // Turn, chain and damage statistics come from the local battle result, not from the reply.
        dataSystem.speedrun_system.result_data.total_player_turn_count = dataSystem.battle_data_system.battle_result.total_player_turn_count;
        dataSystem.speedrun_system.result_data.total_chain_count = dataSystem.battle_data_system.battle_result.total_chain_count;
        dataSystem.speedrun_system.result_data.total_player_attack_damage = dataSystem.battle_data_system.battle_result.max_player_attack_damage;
        dataSystem.speedrun_system.result_data.chain_strength_stone =
        dataSystem.speedrun_system.result_data.chain_strength_stone = dataSystem.battle_data_system.battle_result.total_chain_strength_stone;
        dataSystem.speedrun_system.result_data.chain_friend_point = dataSystem.battle_data_system.battle_result.total_chain_friend_point;
        dataSystem.speedrun_system.result_data.chain_speedrun_point = dataSystem.battle_data_system.battle_result.total_chain_speedrun_point;

        // The total is the base point plus the speed, chain and damage bonuses and the chain
        // speedrun point, so 100 + 20 + 10 + 5 + 3 = 138, which is then added to run_point.
        dataSystem.speedrun_system.result_data.all_speedrun_point = res.point;
        dataSystem.speedrun_system.result_data.all_speedrun_point += dataSystem.speedrun_system.result_data.speed_bonus;
        dataSystem.speedrun_system.result_data.all_speedrun_point += dataSystem.speedrun_system.result_data.chain_bonus;
        dataSystem.speedrun_system.result_data.all_speedrun_point += dataSystem.speedrun_system.result_data.damage_bonus;
        dataSystem.speedrun_system.result_data.all_speedrun_point += dataSystem.speedrun_system.result_data.chain_speedrun_point;
        dataSystem.user_param.run_point += dataSystem.speedrun_system.result_data.all_speedrun_point;

        // Only WIN is handled, and any other result type leaves get_item_data unchanged.
        switch (GameSystem.instance.data_system.speedrun_system.result_type_)
        {
            case SpeedrunResultType.WIN:
                dataSystem.speedrun_system.get_item_data.Clear();

                GetItemData get_item = new GetItemData();
                foreach (var info in res.item_list)
                {
                    get_item = new GetItemData();
                    get_item.drop_id = info.id;
                    get_item.drop_cnt = info.cnt;
                    dataSystem.speedrun_system.get_item_data.Add(get_item);
                }

                // A point entry under id 71000002 is added only when the total is nonzero.
                if (dataSystem.speedrun_system.result_data.all_speedrun_point != 0)
                {
                    get_item = new GetItemData();
                    get_item.drop_id = 71000002;
                    get_item.drop_cnt = dataSystem.speedrun_system.result_data.all_speedrun_point;
                    dataSystem.speedrun_system.get_item_data.Add(get_item);
                }


                // Merges this floor's items into the running list by drop_id: a match gets its
                // count increased, for example 3 + 2 = 5, while a new id appends the same object
                // that sits in get_item_data.
                foreach (var info in dataSystem.speedrun_system.get_item_data)
                {
                    get_item = null;
                    get_item = dataSystem.speedrun_system.result_data.get_all_item_data.Find(_data => _data.drop_id == info.drop_id);

                    if (get_item == null)
                    {
                        dataSystem.speedrun_system.result_data.get_all_item_data.Add(info);
                    }
                    else
                    {
                        dataSystem.speedrun_system.result_data.get_all_item_data.Find(_data => _data.drop_id == info.drop_id).drop_cnt += info.drop_cnt;
                    }
                }
                break;
        }
        dataSystem.speedrun_system.is_success = true;
    }
}
