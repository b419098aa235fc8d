using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The reward bands of the ranking.
	/// </summary>
	[Serializable]
	public class ArenaRewardInfo : ApiStructBase
	{
		public List<ArenaBorderReward> arena_border_reward = new List<ArenaBorderReward>();
	}
}
