/// <summary>
/// Fetches a page of the ranking from a rank into the arena system.
/// </summary>
public class arenaGetRankingListAPI : MenuAPIBase<WebClient.API.arena.getRankingListResponse, WebClient.API.arena.getRankingListAPI>
{
	public void Request(int offset, int count)
	{
		Initialize();
		API_.Request(session_id, offset, count);
	}

	protected override void Success(WebClient.API.arena.getRankingListResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetRankingListData(res);
		base.Success(res);
	}
}
