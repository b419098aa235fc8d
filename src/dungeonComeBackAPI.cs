/*
 * Sends the dungeon come-back request with only the session id, then folds the reply into local
 * state: returned items are merged into the user's inventory, the first-clear bonus and summon
 * info are stored, and a newly opened floor is recorded and saved.
 */
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonComeBackAPI : MenuAPIBase<comebackDungeonResponse, comebackDungeonAPI>
{
    public dungeonComeBackAPI() {
    }

    // 初期化
    public void Request()
    {
        game_system.request_check_intimacy = true;
        game_system.request_get_all_inventory = true;
        game_system.request_get_package_list = true;
        game_system.request_get_user_data = true;

        Initialize();

        // 送信
        API_.Request(session_id);
    }

    // 成功
    protected override void Success(comebackDungeonResponse res) {
        base.Success(res);

        var user_param = GameSystem.instance.data_system.user_param;
        // Merges by item id: a held id grows by cnt (3 held plus cnt 2 gives 5), and an unknown id
        // becomes a new entry with count cnt.
        foreach( var info in res.item_list) {
            var item_param = user_param.get_item_data(info.id);
            if( item_param != null ) {
                item_param.item_count += info.cnt;
            } else {
                item_param = new UserItemParam();
                item_param.id = info.id;
                item_param.item_count = info.cnt;
                user_param.item_list.Add(item_param);
            }
        };

		// 初回クリアボーナスを受け取ったかを取得する.
		var speedrun_system = game_system.data_system.speedrun_system;
		speedrun_system.first_clear_bonus = res.first_clear_bonus;

		// Zero means no new floor, so last_dungeon_id and the saved params stay untouched.
		if ( res.open_next_floor != 0 ) {
			game_system.data_system.user_param.last_dungeon_id = res.open_next_floor;
			game_system.data_system.SaveParam();
		}	

		// 召喚情報を保持する.
		game_system.data_system.menu_system.summon_info = res.summon_info;
		
    }

} // class
