/// <summary>
/// Fetches the defence records into the arena system.
/// </summary>
public class arenaGetDefenseRecordListAPI : MenuAPIBase<WebClient.API.arena.getDefenseRecordListResponse, WebClient.API.arena.getDefenseRecordListAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getDefenseRecordListResponse res)
	{
		GameSystem.instance.data_system.arena_system.ConvGetDefenseRecordListData(res);
		base.Success(res);
	}
}
