using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The cumulative point rewards of one point item.
	/// </summary>
	[Serializable]
	public class PointRewardList : ApiStructBase
	{
		public int item_id;
		public int total_value;
		public List<PointRewardData> reward_list = new List<PointRewardData>();
	}
}
