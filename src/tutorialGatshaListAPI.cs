/*
 * Fetches the gacha list during the tutorial. It sets the same four request flags as
 * gatshaListAPI, and Success logs "lottery Success" before converting the tutorial response.
 */
using UnityEngine;

public class tutorialGatshaListAPI  : MenuAPIBase<WebClient.API.tutorial.gatshaListResponse, WebClient.API.tutorial.gatshaListAPI>
{
    public void Request()
    {
        /// 情報登録予約
        GameSystem.instance.request_check_intimacy      = true;
        GameSystem.instance.request_get_all_inventory   = true;
        GameSystem.instance.request_get_package_list    = true;
        GameSystem.instance.request_get_user_data       = true;

        /// 初期化
        Initialize();

        /// リクエスト実行
        API_.Request(session_id);
    }

    protected override void Success(WebClient.API.tutorial.gatshaListResponse res)
    {
        base.Success(res);

        Debug.Log("lottery Success");

        // The tutorial response and recieved_time go to the same ConvOldGachaData method that
        // gatshaListAPI uses for the regular list.
        GameSystem.instance.data_system.gacha_system.ConvOldGachaData(res, recieved_time);
    }
    
}
