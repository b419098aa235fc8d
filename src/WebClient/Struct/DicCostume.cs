/*
 * Holds one costume record: its ids, rarity, maximum stats and rates as integers, and an is_stone
 * flag. It also carries lists of type ids, type matches, DicSkillSet entries and ExtraSkill
 * entries, so one costume can have several of each.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCostume : ApiStructBase
	{
		public int costume_id;

		public int parent_id;

		public int avatar_id;

		public int category_id;

		public int rarity;

		public int character_id;

		public int max_hp;

		public int max_atk;

		public int max_def;

		public int max_agi;

		public int through;

		public int guard_rate;

		public int critical_rate;

		public int critical;

		public int is_stone;

		public List<int> type = new List<int>();

		public List<TypeMatchData> type_match_list = new List<TypeMatchData>();

		public List<DicSkillSet> skill_list = new List<DicSkillSet>();

		public List<ExtraSkill> ex_skills = new List<ExtraSkill>();
	}
}
