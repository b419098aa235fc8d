/// <summary>
/// Fetches the rank reached and its rewards into the arena system.
/// </summary>
public class arenaGetRankingRewardAPI : MenuAPIBase<WebClient.API.arena.getRankingRewardResponse, WebClient.API.arena.getRankingRewardAPI>
{
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(WebClient.API.arena.getRankingRewardResponse res)
	{
		ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
		arena_system.ranking = res.arena_ranking_reward.ranking;
		arena_system.reward_prize_list = res.arena_ranking_reward.arena_reward;
		base.Success(res);
	}
}
