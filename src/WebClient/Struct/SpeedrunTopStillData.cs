using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Stills left on a range of floors.
	/// </summary>
	[Serializable]
	public class SpeedrunTopStillData : ApiStructBase
	{
		public int start_floor;
		public int end_floor;
		public int num_possession;
		public int max_num;
	}
}
