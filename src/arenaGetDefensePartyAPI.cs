/// <summary>
/// Fetches the arena defence party into the user's data.
/// </summary>
public class arenaGetDefensePartyAPI : MenuAPIBase<WebClient.API.arena.getDefensePartyResponse, WebClient.API.arena.getDefensePartyAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getDefensePartyResponse res)
	{
		UserParam user_param = GameSystem.instance.data_system.user_param;
		// Clearing first makes the stored party match the answer exactly; an empty party_data
		// leaves it empty instead of keeping old members.
		user_param.arena_defense_party.Clear();
		foreach (WebClient.Struct.PartyUnitData data in res.party_data)
		{
			// Each member becomes a new UserDefenseParty, in the answer's order.
			UserDefenseParty party_data = new UserDefenseParty();
			party_data.costume_instance_id = data.costume;
			party_data.weapon_instance_id = data.weapon;
			user_param.arena_defense_party.Add(party_data);
		}
		// Called after the party is stored, so code reached from it sees the new party.
		base.Success(res);
	}
}
