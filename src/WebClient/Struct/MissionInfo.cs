/*
 * Holds one mission: type, stamina, exp and rank integers, a name, and enemy, boss and drop lists
 * kept as single strings. It also stores remain_time, a nodeath reward id and count, default_open,
 * and missioin_detail and fig text. Most of its fields have the same names as DicMissionInfo's.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionInfo : ApiStructBase
	{
		public int mission_id;

		public int type;

		public int stamina;

		public int exp;

		public int rank;

		public string name = string.Empty;

		public string enemy_list = string.Empty;

		public string rare_enemy_list = string.Empty;

		public string boss_list = string.Empty;

		public string rare_boss_list = string.Empty;

		public string drop_item_list = string.Empty;

		public string rare_drop_item_list = string.Empty;

		public string super_rare_drop_item_list = string.Empty;

		public int remain_time;

		public int nodeath_reward_id;

		public int nodeath_reward_cnt;

		public int default_open;

		public string missioin_detail = string.Empty;

		public string fig = string.Empty;
	}
}
