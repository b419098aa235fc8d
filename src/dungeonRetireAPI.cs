/*
 * Retires from the dungeon with just the session id; on reply it resets and saves the battle
 * backup flags, empties the per-floor item list and stores res.banner as banner_name_on_lost.
 */
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonRetireAPI : MenuAPIBase<dungeonRetireResponse, WebClient.API.dungeon.dungeonRetireAPI>
{
	// 初期化
	public void Request()
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;



		Initialize();

		// 送信
		API_.Request(session_id);
	}

	// 成功
	protected override void Success(dungeonRetireResponse res) {
		base.Success(res);

		GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag(BACKUP_SCENE.NONE);
		GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(false);
		GameSystem.instance.backup_system.battle_backup_system_.SaveParam();

		// Only the per-floor list is cleared; the result_data totals are left as they are.
		GameSystem.instance.data_system.speedrun_system.get_item_data.Clear();

		game_system.data_system.menu_system.banner_name_on_lost = res.banner;
	}

} // class
