/*
 * Holds one weapon record: its ids, rarity, weapon_type and element, maximum stats and rates, and
 * an is_stone flag. It also carries lists of DicSkillSet entries, attack types and values, type
 * matches and ExtraSkill entries. Most of its stat fields have the same names as DicCostume's.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicWeapon : ApiStructBase
	{
		public int weapon_id;

		public int parent_id;

		public int rarity;

		public int weapon_type;

		public int element;

		public int max_hp;

		public int max_atk;

		public int max_def;

		public int max_agi;

		public int through;

		public int guard_rate;

		public int critical_rate;

		public int critical;

		public int is_stone;

		public List<DicSkillSet> skill_list = new List<DicSkillSet>();

		public List<int> attack_type = new List<int>();

		public List<int> attack_value = new List<int>();

		public List<TypeMatchData> type_match_list = new List<TypeMatchData>();

		public List<ExtraSkill> ex_skills = new List<ExtraSkill>();
	}
}
