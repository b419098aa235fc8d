using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// One page of the arena ranking.
	/// </summary>
	[Serializable]
	public class ArenaRankingList : ApiStructBase
	{
		public List<ArenaUserRanking> arena_user_ranking = new List<ArenaUserRanking>();
		public int update_time;
	}
}
