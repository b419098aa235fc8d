/// <summary>
/// Saves the arena defence party: the four members' costume and weapon instance ids.
/// </summary>
public class arenaSetDefensePartyAPI : MenuAPIBase<WebClient.API.arena.setDefensePartyResponse, WebClient.API.arena.setDefensePartyAPI>
{
	public System.Action end_api_;

	public void Request(
		long member1_cos, long member1_weapon,
		long member2_cos, long member2_weapon,
		long member3_cos, long member3_weapon,
		long member4_cos, long member4_weapon )
	{
		Initialize();
		// The defence party takes no summon, so none (0) is sent.
		API_.Request( session_id,
			member1_cos, member1_weapon,
			member2_cos, member2_weapon,
			member3_cos, member3_weapon,
			member4_cos, member4_weapon,
			0 );
	}

	protected override void Success( WebClient.API.arena.setDefensePartyResponse res )
	{
		base.Success( res );

		GameSystem.instance.data_system.SaveParam();

		if( end_api_ != null )
		{
			end_api_();
		}
	}
}
