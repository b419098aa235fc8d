using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One boss of the arena boss list.
	/// </summary>
	[Serializable]
	public class ArenaBossBattle : ApiStructBase
	{
		public int boss_mission_id;
		public int enemy_id;
		public int refresh_time;
		public int gem;
		public int battle_medal;
		public int mask_flag;
		public int target_mission_id;
	}
}
