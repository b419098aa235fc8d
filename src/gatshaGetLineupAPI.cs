/// <summary>
/// Fetches the lineup of a lottery into the gacha system.
/// </summary>
public class gatshaGetLineupAPI : MenuAPIBase<WebClient.API.gatsha.getLineUpResponse, WebClient.API.gatsha.getLineUpAPI>
{
	public void Request(int lottery_id)
	{
		Initialize();
		API_.Request(session_id, lottery_id);
	}

	protected override void Success(WebClient.API.gatsha.getLineUpResponse res)
	{
		GameSystem.instance.data_system.gacha_system.ConvGachaLineupData(res);
		base.Success(res);
	}
}
