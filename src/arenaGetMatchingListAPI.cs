/// <summary>
/// Fetches the opponents of the score band into the arena system.
/// </summary>
public class arenaGetMatchingListAPI : MenuAPIBase<WebClient.API.arena.getMatchingListResponse, WebClient.API.arena.getMatchingListAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getMatchingListResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvMatchingListData(res.match_user_list);
		base.Success(res);
	}
}
