/*
 * Holds one enemy record: name, AI and avatar ids, level and element. It keeps the current and
 * default values of hp, atk and def side by side, along with agi and the rates. Lists hold its
 * type ids, attack types and values, type matches, skill sets and status ailments, each starting
 * empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicEnemy : ApiStructBase
	{
		public int enemy_id;

		public string name = string.Empty;

		public int ai_id;

		public int characteristic;

		public int avatar_id;

		public int level;

		public int element;

		public int hp;

		public int default_hp;

		public int atk;

		public int default_atk;

		public int def;

		public int default_def;

		public int agi;

		public int through_rate;

		public int guard_rate;

		public int critical_rate;

		public int critical;

		public List<int> type = new List<int>();

		public List<int> attack_type = new List<int>();

		public List<int> attack_value = new List<int>();

		public List<TypeMatchData> type_match_list = new List<TypeMatchData>();

		public List<DicSkillSet> skill_list = new List<DicSkillSet>();

		public List<StatusAilment> status_ailment_list = new List<StatusAilment>();
	}
}
