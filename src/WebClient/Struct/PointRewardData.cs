using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One reward of the cumulative points.
	/// </summary>
	[Serializable]
	public class PointRewardData : ApiStructBase
	{
		public int point;
		public int reward_id;
		public int reward_value;
		public int status;
	}
}
