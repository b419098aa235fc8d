/// <summary>
/// Fetches the lottery list (gatsha/get_lottery_list) and stores the reply in the gacha system.
/// </summary>
public class gatshaGetLotteryListAPI  : MenuAPIBase<WebClient.API.gatsha.getLotteryListResponse, WebClient.API.gatsha.getLotteryListAPI>
{
    public void Request ()
    {
        /// 初期化
        Initialize();

        /// リクエスト実行
        API_.Request(session_id);
    }

    protected override void Success(WebClient.API.gatsha.getLotteryListResponse res)
    {
        base.Success(res);
        GameSystem.instance.data_system.gacha_system.ConvGachaData(res, recieved_time);
    }
}
