/// <summary>
/// Fetches the arena bosses into the arena system.
/// </summary>
public class arenaGetBossListAPI : MenuAPIBase<WebClient.API.arena.getBossListResponse, WebClient.API.arena.getBossListAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getBossListResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetBossListData(res);
		base.Success(res);
	}
}
