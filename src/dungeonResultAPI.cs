/*
 * Sends a dungeon floor result with remaining HP and the kizuna gauge, then applies the reply:
 * battle backup flags are reset and saved, exp and rank-up are recorded, the next floor is loaded
 * when one exists, and on a win the floor's drops replace the per-floor list and are added into
 * running totals.
 */
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonResultAPI : MenuAPIBase<dungeonResultResponse, WebClient.API.dungeon.dungeonResultAPI>
{
	// 初期化
	public void Request(string in_session_id, string in_mission_action, int result_status)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		Initialize();

		// Cleared before sending and set true only as the last step of Success, so it stays false
		// until a reply has been fully applied.
		GameSystem.instance.data_system.speedrun_system.is_success = false;
		SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;

		// 送信
		API_.Request(in_session_id,in_mission_action, speedrun_system.Create_remain_hp(), speedrun_system.return_kizuna_gauge() );
	}

	// 成功
	protected override void Success(dungeonResultResponse res) {
		base.Success(res);

		GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag(BACKUP_SCENE.NONE);
		GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(false);
		GameSystem.instance.backup_system.battle_backup_system_.SaveParam();

		var data_system = GameSystem.instance.data_system;

		// Copied even when info_id is 0, so mission_id can become 0.
		data_system.quest_data_system.mission_id = res.next_floor_data.info_id;

		data_system.speedrun_system.result_data.get_exp = res.exp;
		data_system.speedrun_system.result_data.total_exp = res.total_exp;
		data_system.speedrun_system.result_data.rank_up = res.rank_up;

		// Zero means no next floor; floor data, wave 0 and the kizuna coefficient then keep their
		// old values.
		if ( res.next_floor_data.info_id != 0 ) {
			data_system.speedrun_system.floor_data = res.next_floor_data;
			data_system.quest_data_system.quest_data.SetWaveData( res.next_floor_data, 0 );
			data_system.battle_data_system.Kizuna_Gauge_Coefficient = res.next_floor_data.kizuna_ratio;
		}

		if ( data_system.speedrun_system.result_type_ == SpeedrunResultType.WIN ) {
			data_system.speedrun_system.get_item_data.Clear();

			// 報酬を入れる.
			var get_item_data = new GetItemData();
			foreach( var info in res.item_list) {
				get_item_data = new GetItemData();
					get_item_data.drop_id = info.id;
					get_item_data.drop_cnt = info.cnt;
					data_system.speedrun_system.get_item_data.Add(get_item_data);
				}


				// 全報酬に詰めていく.s
				foreach( var info in data_system.speedrun_system.get_item_data ) {
					get_item_data = null;
					get_item_data = data_system.speedrun_system.result_data.get_all_item_data.Find( _data => _data.drop_id == info.drop_id );
					
					if( get_item_data == null ) {
						data_system.speedrun_system.result_data.get_all_item_data.Add(info);
					}
					else {
						data_system.speedrun_system.result_data.get_all_item_data.Find( _data => _data.drop_id == info.drop_id ).drop_cnt += info.drop_cnt;
					}

				}
		}


		data_system.speedrun_system.is_success = true;
	} // Success()

} // class
