/*
 * Sends a new user name with the current session id through the shared MenuAPIBase flow, with
 * custom response logging.
 */
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;
using tm.Extensions;

using ren = WebClient.API.user.renameResponse;
using rena = WebClient.API.user.renameAPI;

// API
public class renameAPI : MenuAPIBase<ren, WebClient.API.user.renameAPI> {
	public renameAPI()
	{
	}

    public void Request (string new_name)
    {
        LogOnRequest("new_name : " + new_name);
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
        
        Initialize();
        
        API_.Request(session_id, new_name);
    }

    /// <summary>
    /// Replaces the attribute-driven base logging with the response's ToString text and its result
    /// code.
    /// </summary>
    protected override void LogResponse(ren response)
    {
        string text = string.Empty;
        text += response.ToString().Blue().Large() + "\n";
        text += "response.result: " + response.result + "\n";
        UnityEngine.Debug.Log(text);

    }
}
