/// <summary>
/// Performs a gacha pull. Request sets the four GameSystem request flags, initializes and sends the
/// lottery, price and draw-count values. Success converts the response with ConvGachaLotteryData. A
/// communication failure instead sets gacha_system.lottery_fail.
/// </summary>
public class gatshaPullAPI  : MenuAPIBase<WebClient.API.gatsha.pullResponse, WebClient.API.gatsha.pullAPI>
{
    /// <summary>
    /// The parameter order differs from the API call below: lot_count is second here but last
    /// there, after price_id, so check the order when editing either list.
    /// </summary>
    public void Request (int lottery_id, int lot_count, int price_id)
    {
        /// 情報登録予約
        GameSystem.instance.request_check_intimacy      = true;
        GameSystem.instance.request_get_all_inventory   = true;
        GameSystem.instance.request_get_package_list    = true;
        GameSystem.instance.request_get_user_data       = true;

		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(session_id, lottery_id, price_id, lot_count);
    }

	protected override void Success(WebClient.API.gatsha.pullResponse res)
	{
        base.Success(res);
        GameSystem.instance.data_system.gacha_system.ConvGachaLotteryData(res);
    }

    protected override void CommunicationFailedReaction()
    {
        FailState();
    }

    private void FailState()
    {
        GameSystem.instance.data_system.gacha_system.lottery_fail = true;
    }
}
