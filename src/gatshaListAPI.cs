/// <summary>
/// Fetches the gacha list. Request sets the four GameSystem request flags, calls Initialize and
/// sends the session id. Success runs the base handling, then passes the response and recieved_time
/// to ConvOldGachaData.
/// </summary>
public class gatshaListAPI  : MenuAPIBase<WebClient.API.gatsha.getListResponse, WebClient.API.gatsha.getListAPI>
{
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

	protected override void Success(WebClient.API.gatsha.getListResponse res)
	{
        base.Success(res);
        GameSystem.instance.data_system.gacha_system.ConvOldGachaData(res, recieved_time);
    }

}
