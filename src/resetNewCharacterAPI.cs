/*
 * Sends a reset-new-character request for a character id given as a string, with an explicit
 * session id, through the shared MenuAPIBase flow. Success lets the base store the reply and fire
 * its events, then logs a red warning when result is 0.
 */
using UnityEngine;
using _ExternalAssets.Scripts.Wrappers;
using tm.Extensions;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;

// API
public class resetNewCharacterAPI : MenuAPIBase<WebClient.API.character.resetNewCharacterResponse, WebClient.API.character.resetNewCharacterAPI>
{
	public resetNewCharacterAPI()
	{
	}

    public void Request(string in_session_id, string in_character_id)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
 
        Initialize();
        API_.Request(in_session_id, in_character_id);
    }

    protected override void Success(WebClient.API.character.resetNewCharacterResponse res)
    {
		base.Success( res );
		// The warning comes after base.Success, so listeners have already handled the reply as a
		// success before a zero result is reported.
		if(res.result == 0)
		{
			string text = string.Empty;
			text += "データにエラーがありそうです\n";
			text += res.result.ToString() + "\n";
			Debug.Log(text.Red().Large());
		}
    }
}
