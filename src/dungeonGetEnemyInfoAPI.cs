/*
 * Requests enemy info for one area and keeps the loading indicator up while the call is
 * outstanding.
 */
using tm;
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonGetEnemyInfoAPI : MenuAPIBase<getEnemyInfoResponse, getEnemyInfoAPI>
{
	// 初期化
	public void Request(int area_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		Initialize();
		// Started after Initialize; both Success and Failure end it, so either reply closes it.
		// The response itself is not stored here.
		GameSystem.instance.loading.play();

		// 送信
		API_.Request(session_id, area_id);
	}

	// 成功
	protected override void Success(getEnemyInfoResponse res)
	{
		base.Success(res);
		GameSystem.instance.loading.end();
	}

	protected override void Failure(WebClient.API.ErrorClass in_error)
	{
		base.Failure(in_error);
		GameSystem.instance.loading.end();
	}

} // class
