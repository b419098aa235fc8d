/*
 * Sends a reset-new-event-episode request for an integer character id, with an explicit session
 * id, through the shared MenuAPIBase flow. Success lets the base store the reply and fire its
 * events, logs the result code, then adds a red warning when that result is 0.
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
public class resetNewEventEpisodeAPI : MenuAPIBase<WebClient.API.user.resetNewEventEpisodeResponse, WebClient.API.user.resetNewEventEpisodeAPI>
{
	public resetNewEventEpisodeAPI()
	{
	}

    public void Request(string in_session_id, int in_character_id)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
 
        Initialize();
        API_.Request(in_session_id, in_character_id);
    }

    protected override void Success(WebClient.API.user.resetNewEventEpisodeResponse res)
    {
		base.Success( res );
		
		// Logs the request object's ToString together with the result for every reply, before the
		// zero check below.
		Debug.Log(API_.ToString().Blue().Large() + " Result : " + res.result);
		if(res.result == 0)
		{
			string text = string.Empty;
			text += "データにエラーがありそうです\n";
			text += res.result.ToString() + "\n";
			Debug.Log(text.Red().Large());
		}
    }
}
