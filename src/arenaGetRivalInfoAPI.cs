/// <summary>
/// Fetches an opponent's party into the arena system.
/// </summary>
public class arenaGetRivalInfoAPI : MenuAPIBase<WebClient.API.arena.getRivalInfoResponse, WebClient.API.arena.getRivalInfoAPI>
{
	public void Request(long opponent_user_id)
	{
		Initialize();
		API_.Request(session_id, opponent_user_id);
	}

	protected override void Success(WebClient.API.arena.getRivalInfoResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetRivalInfoData(res);
		base.Success(res);
	}
}
