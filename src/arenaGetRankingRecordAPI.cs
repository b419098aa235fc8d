/// <summary>
/// Fetches the own arena record into the arena system.
/// </summary>
public class arenaGetRankingRecordAPI : MenuAPIBase<WebClient.API.arena.getRankingRecordResponse, WebClient.API.arena.getRankingRecordAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getRankingRecordResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetRankingRecordData(res);
		base.Success(res);
	}
}
