using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// Rewards of one rank band, from border_top to border_bottom.
	/// </summary>
	[Serializable]
	public class ArenaBorderReward : ApiStructBase
	{
		public int border_top;
		public int border_bottom;
		public List<ArenaReward> arena_reward = new List<ArenaReward>();
	}
}
