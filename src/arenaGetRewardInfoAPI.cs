/// <summary>
/// Fetches the reward bands into the arena system.
/// </summary>
public class arenaGetRewardInfoAPI : MenuAPIBase<WebClient.API.arena.getRewardInfoResponse, WebClient.API.arena.getRewardInfoAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getRewardInfoResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetRewardInfoData(res);
		base.Success(res);
	}
}
