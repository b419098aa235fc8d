using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Score, rank and battle counts of one period.
	/// </summary>
	[Serializable]
	public class ArenaRankingRecordData : ApiStructBase
	{
		public int battle_score;
		public int ranking;
		public int victory;
		public int defeat;
		public int defense_victory;
		public int defense_defeat;
	}
}
