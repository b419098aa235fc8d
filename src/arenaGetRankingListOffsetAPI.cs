/// <summary>
/// Fetches a page of the ranking from an offset into the arena system.
/// </summary>
public class arenaGetRankingListOffsetAPI : MenuAPIBase<WebClient.API.arena.getRankingListOffsetResponse, WebClient.API.arena.getRankingListOffsetAPI>
{
	public void Request(int offset, int count)
	{
		Initialize();
		API_.Request(session_id, offset, count);
	}

	protected override void Success(WebClient.API.arena.getRankingListOffsetResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetRankingListData(res);
		base.Success(res);
	}
}
