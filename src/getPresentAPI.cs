/*
 * Sends the present request with a caller-supplied session id after raising four GameSystem
 * request flags. On success it only checks the result code, and logs a red, enlarged message when
 * that code is zero.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using tm.Extensions;
using WebClient;
using WebClient.API.character;
public class getPresentAPI : MenuAPIBase<getPresentResponse, WebClient.API.character.getPresentAPI>
{
	public getPresentAPI() : base()
	{
	}

	// API送信
	public void Request(string in_session_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;
		Initialize();
		
		API_.Request(in_session_id);
	}

	protected override void Success(getPresentResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.result == 0){
			string error_string = "";
			error_string += "データにエラーがありそうです\n";
			// The logged message carries the result code on its own line after the warning text.
			error_string += res.result.ToString() + "\n";
			UnityEngine.Debug.Log(error_string.Red().Large());
		}

	}

}
