/*
 * Holds one sub skill record: type, target and element, wait and charge times, through and guard
 * values, and hp effect values. It also stores a min_random_hit to max_random_hit range, an AI use
 * rate and limit, a skill_growth_id, and DicAddParameter and SkillBadStatus lists.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSubSkill : ApiStructBase
	{
		public int skill_id;

		public int type;

		public int target;

		public int element;

		public int wait_time;

		public int charge_time;

		public int through_rate;

		public int guard_deduct;

		public int secondary_effect;

		public int hp_effect_type;

		public int hp_effect_value;

		public int min_random_hit;

		public int max_random_hit;

		public int ai_skill_rate;

		public int ai_cont_use_limit;

		public int skill_growth_id;

		public List<DicAddParameter> add_param_list = new List<DicAddParameter>();

		public List<SkillBadStatus> state_list = new List<SkillBadStatus>();

		public string icon_type = string.Empty;
	}
}
