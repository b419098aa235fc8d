/*
 * Reports a dungeon defeat, sending the session id with the remaining HP built by the speedrun
 * system; on reply it only checks the result code.
 */
using UnityEngine;

using tm.Extensions;

using Constant;
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonDefeatAPI : MenuAPIBase<dungeonDefeatResponse, WebClient.API.dungeon.dungeonDefeatAPI>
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
		API_.Request(session_id, game_system.data_system.speedrun_system.Create_remain_hp());
	}

	// 成功
	protected override void Success(dungeonDefeatResponse res) {
		base.Success(res);

		// 失敗時はエラー表示
		if( res.result == 0 ) {
			string msg = string.Empty;
			msg += "データにエラーがありそうです\n";

			Debug.Log(msg.Red().Large());
        }
	}

} // class
