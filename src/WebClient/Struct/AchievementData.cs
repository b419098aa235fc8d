using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One challenge of the challenge list, with its progress and reward.
	/// </summary>
	[Serializable]
	public class AchievementData : ApiStructBase
	{
		public int achievement_id;
		public int type;
		public int status;
		public int reward_id;
		public int reward_cnt;
		public string title = string.Empty;
		public string text = string.Empty;
		public int remain_time;
		public int is_new;
		public int current_point;
		public int need_point;
	}
}
