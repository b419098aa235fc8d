/// <summary>
/// Fetches boost data for one tab. The caller sets type before calling Request, which sends type_
/// unchanged with the session id. Success stores res.data in mission_system.boost_data, logging
/// first when result is 0.
/// </summary>
public class getBoostListAPI  : MenuAPIBase<WebClient.API.boost.getListResponse, WebClient.API.boost.getListAPI>
{
    // boostタブ番号
    // 0 lottery
    // 1 stamina
    // 2 possession
    public int type
    {
		get    { return type_;  }
		set    { type_ = value; }
	}

    int type_;
    

    public void Request ()
    {
        /// どのboostを取得するのかセットしてもらう事
	    Initialize();

        /// リクエスト実行
	    API_.Request(session_id, type_);

    }

	protected override void Success(WebClient.API.boost.getListResponse res)
	{
        base.Success(res);
		if (res.result == 0)
		{
            UnityEngine.Debug.Log("データにエラーがありそうです");
		}

        GameSystem.instance.data_system.mission_system.boost_data = res.data;
    }

}
