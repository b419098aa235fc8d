/*
 * Sends a speedrun retire request with the session id and a result status. On success it clears
 * the battle backup flags and saves them, empties the speedrun item list and stores the banner
 * name shown on loss.
 */
using tm.Extensions;
using UnityEngine;
using WebClient.API.quest;
using WebClient.Enum.SpeedrunPotassiumStatus;
using WebClient.Struct;

public class speedrunRetireAPI : MenuAPIBase<speedrunRetireResponse, WebClient.API.quest.speedrunRetireAPI>
{
    public void Request(string in_session_id, int result_status)
    {
        Initialize();

        API_.Request(session_id, result_status);
    }

    protected override void Success(speedrunRetireResponse res)
    {
        base.Success(res);

        GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag(BACKUP_SCENE.NONE);
        GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(false);
        GameSystem.instance.backup_system.battle_backup_system_.SaveParam();

        //リザルトアイテムリストをクリア
        GameSystem.instance.data_system.speedrun_system.get_item_data.Clear();

        // A result of 0 is only logged, and the banner is still stored afterwards.
        if (res.result == 0)
        {
            string str = string.Empty;
            str += "データにエラーがありそうです\n";
            str += res.result.ToString() + "\n";

            Debug.Log(str.Red().Large());
        }

        // The reply's banner is stored in the menu system for use after the loss.
        game_system.data_system.menu_system.banner_name_on_lost = res.banner;
    }
}
