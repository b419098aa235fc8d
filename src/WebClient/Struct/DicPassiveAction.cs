/*
 * Holds one passive action record: element, skill type, invocation range and incidence, through
 * and guard values, and hp effect values. It also carries a hit range from min_random_hit to
 * max_random_hit, a skill_growth_id, and lists of DicAddParameter and SkillBadStatus entries.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicPassiveAction : ApiStructBase
	{
		public int passive_id;

		public int element_id;

		public int skill_type;

		public int invocation_range;

		public int invocation_range_num;

		public int skill_incidence;

		public int production;

		public int through_rate;

		public int guard_deduct;

		public int secondary_effect;

		public int hp_effect_type;

		public int hp_effect_value;

		public int min_random_hit;

		public int max_random_hit;

		public int skill_growth_id;

		public List<DicAddParameter> add_param_list = new List<DicAddParameter>();

		public List<SkillBadStatus> state_list = new List<SkillBadStatus>();

		public string icon_type = string.Empty;
	}
}
