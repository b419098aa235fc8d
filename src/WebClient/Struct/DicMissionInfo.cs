/*
 * Holds one mission record: type, stamina, exp and stage_rank as integers. The enemy, boss and
 * drop lists are kept as single strings rather than lists. It also stores a nodeath reward id and
 * count and text fields such as mission_detail, fig and adv_number, every string starting empty.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicMissionInfo : ApiStructBase
	{
		public int mission_id;

		public int type;

		public int stamina;

		public int exp;

		public int stage_rank;

		public string mission_name = string.Empty;

		public string enemy_list = string.Empty;

		public string rare_enemy_list = string.Empty;

		public string boss_list = string.Empty;

		public string rare_boss_list = string.Empty;

		public string drop_item_list = string.Empty;

		public string rare_drop_item_list = string.Empty;

		public string super_rare_drop_item_list = string.Empty;

		public int nodeath_reward_id;

		public int nodeath_reward_cnt;

		public string mission_detail = string.Empty;

		public string fig = string.Empty;

		public string adv_number = string.Empty;

		public string leader_skill_drop_item_list = string.Empty;
	}
}
