/// <summary>
/// Requests the gift count. Request sets the four GameSystem request flags, initializes and sends a
/// fixed 0 as the second argument. Success adds nothing beyond the base handling.
/// </summary>
public class getCountAPI  : MenuAPIBase<WebClient.API.gift.getCountResponse, WebClient.API.gift.getCountAPI>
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
	    API_.Request(session_id, 0);    // 上限数の呪い解除のため常に0固定
    }

	protected override void Success(WebClient.API.gift.getCountResponse res)
	{
        base.Success(res);
    }

}
