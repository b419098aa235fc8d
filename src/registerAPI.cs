/*
 * Sends a register request with an access token through the shared MenuAPIBase flow. The session
 * id is taken as a parameter instead of being read from user data, and success adds nothing to the
 * base handling.
 */
using tm.Extensions;
using _ExternalAssets.Scripts.Wrappers;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;

using reg = WebClient.API.user.registerResponse;
using syu = WebClient.API.user.registerAPI;
// API
public class registerAPI : MenuAPIBase<reg, WebClient.API.user.registerAPI>
{
	public registerAPI()
	{
	}

    public void Request(string in_session_id, string in_access_token)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
 
        Initialize();
        API_.Request(in_session_id, in_access_token);
    }

    protected override void Success(reg res)
    {
		base.Success( res );
	}
}
