/*
 * Requests one login bonus by id after raising four GameSystem request flags. Success only checks
 * the result code, logs when it is zero, and stores nothing.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.user;
public class getLoginBonusAPI : MenuAPIBase<getLoginBonusResponse,WebClient.API.user.getLoginBonusAPI>
{
	public getLoginBonusAPI() : base ()
	{
	}

	// API送信
	public void Request(int in_login_bonus_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;
		Initialize();

		// Sends the inherited session id together with the caller's bonus id.
		API_.Request(session_id, in_login_bonus_id);
	}
	protected override void Success(getLoginBonusResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.result == 0){
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}
	}
}
