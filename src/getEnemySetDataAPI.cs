/*
 * Fetches enemy set data for the ids the caller has placed in id_list. The result is kept only on
 * this object and is read back through the enemy_set_data property. Success replaces the list
 * wholesale, logging first when result is 0.
 */
using System.Collections.Generic;

public class getEnemySetDataAPI  : MenuAPIBase<WebClient.API.quest.getSetDataResponse, WebClient.API.quest.getSetDataAPI>
{
    string  id_list_        = string.Empty;
    /// <summary>
    /// Starts empty, so enemy_set_data is not null before a response arrives.
    /// </summary>
    List<WebClient.Struct.EnemySetData> enemy_set_data_   = new List<WebClient.Struct.EnemySetData>();

    public string id_list
    {
		get    { return id_list_; }
		set    { id_list_ = value; }
    }
    public System.Collections.Generic.List<WebClient.Struct.EnemySetData> enemy_set_data
    {
		get    { return enemy_set_data_;  }
    }

    /// <summary>
    /// When id_list_ is empty the method returns without setting the flags, initializing or sending
    /// anything.
    /// </summary>
    public void Request ()
    {
		/// id_listにIDを積んで呼んであげる事
        if (id_list_ != string.Empty)
        {
            /// 情報登録予約
            GameSystem.instance.request_check_intimacy      = true;
            GameSystem.instance.request_get_all_inventory   = true;
            GameSystem.instance.request_get_package_list    = true;
            GameSystem.instance.request_get_user_data       = true;

            /// 初期化
            Initialize();

            /// リクエスト実行
            API_.Request(session_id, id_list_);
        }
    }

	protected override void Success(WebClient.API.quest.getSetDataResponse res)
	{
        base.Success(res);
		if (res.result == 0)
		{
            UnityEngine.Debug.Log("データにエラーがありそうです");
		}

        // Assigns a new list reference, so a caller holding the previous list keeps the old
        // contents.
        enemy_set_data_  = res.set_list;
    }

}
