/// <summary>
/// Fetches the arena top info into the arena system.
/// </summary>
public class arenaGetTopInfoAPI : MenuAPIBase<WebClient.API.arena.getTopInfoResponse, WebClient.API.arena.getTopInfoAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getTopInfoResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetTopInfoData(res);
		base.Success(res);
	}
}
