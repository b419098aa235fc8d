/*
 * Fetches the speedrun items that are currently active. Success stores the received list in two
 * places: speedrun_system.speedrun_active_item_ and this object's own field. The read-only
 * active_item property exposes that field.
 */
using System.Collections.Generic;

public class getActiveSpeedrunItemAPI  : MenuAPIBase<WebClient.API.quest.getActiveSpeedrunItemResponse, WebClient.API.quest.getActiveSpeedrunItemAPI>
{	
    public System.Collections.Generic.List<WebClient.Struct.SpeedrunActiveItem>  active_item
    {
		get    { return active_item_;  }
    }

    /// <summary>
    /// Starts as an empty list, so active_item is not null before any response arrives; after
    /// Success it refers to the same list object as speedrun_system.
    /// </summary>
    List<WebClient.Struct.SpeedrunActiveItem> active_item_  = new List<WebClient.Struct.SpeedrunActiveItem>();
	

    public void Request ()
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

	protected override void Success(WebClient.API.quest.getActiveSpeedrunItemResponse res)
	{
        base.Success(res);
		// A result of 0 is only logged; the items are still stored below.
		if (res.result == 0)
		{
            UnityEngine.Debug.Log("データにエラーがありそうです");
		}

        GameSystem.instance.data_system.speedrun_system.speedrun_active_item_       = res.items;
        active_item_        = res.items;
	}

}
