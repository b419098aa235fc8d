/*
 * Sends the chosen party index with the session id, setting the same four request flags before
 * Initialize as the other dungeon calls.
 */
using WebClient.API.dungeon;
using WebClient.Struct;

public class dungeonUpdatePartyIndexAPI : MenuAPIBase<updatePartyIndexResponse, updatePartyIndexAPI>
{

	// 初期化
	public void Request( int party_index )
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;



		Initialize();


		// 送信
		API_.Request(session_id, party_index);
	}

	// 成功
	protected override void Success(updatePartyIndexResponse res) {
		// Nothing is stored locally on success.
		base.Success(res);
	}

} // class
