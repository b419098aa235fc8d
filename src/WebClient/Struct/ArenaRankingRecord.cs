using System;

namespace WebClient.Struct
{
	/// <summary>
	/// The own record: this period, the last period and the best.
	/// </summary>
	[Serializable]
	public class ArenaRankingRecord : ApiStructBase
	{
		public ArenaRankingRecordData current_record = new ArenaRankingRecordData();
		public ArenaRankingRecordData last_record = new ArenaRankingRecordData();
		public ArenaRankingRecordData highest_record = new ArenaRankingRecordData();
	}
}
