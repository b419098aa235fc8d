/// <summary>
/// Sets (or, with 0, sells) the emblem got at the quest result, with the caller's session id.
/// </summary>
public class equipSymbolAPI : MenuAPIBase<WebClient.API.quest.equipSymbolResponse, WebClient.API.quest.equipSymbolAPI>
{
	public void Request( string in_session_id, int in_equip_place )
	{
		Initialize();

		API_.Request( in_session_id, in_equip_place );
	}
}
