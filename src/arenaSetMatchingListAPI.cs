/// <summary>
/// Asks for new opponents of the score band (update_type 1 renews them) into the arena system.
/// </summary>
public class arenaSetMatchingListAPI : MenuAPIBase<WebClient.API.arena.setMatchingListResponse, WebClient.API.arena.setMatchingListAPI>
{
	public void Request(int update_type)
	{
		Initialize();
		API_.Request(session_id, update_type);
	}

	protected override void Success(WebClient.API.arena.setMatchingListResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvMatchingListData(res.match_user_list);
		base.Success(res);
	}
}
