using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The rank reached and the rewards that it brings.
	/// </summary>
	[Serializable]
	public class ArenaRankingReward : ApiStructBase
	{
		public int ranking;
		public List<ArenaReward> arena_reward = new List<ArenaReward>();
	}
}
