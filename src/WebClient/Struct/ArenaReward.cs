using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One reward item and its count.
	/// </summary>
	[Serializable]
	public class ArenaReward : ApiStructBase
	{
		public int reward_master_id;
		public int reward_count;
	}
}
