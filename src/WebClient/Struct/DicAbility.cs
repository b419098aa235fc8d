/*
 * Holds one ability record as plain fields, with its invocation conditions, target ids and effects
 * kept in lists of the nested record types. Each list and string starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAbility : ApiStructBase
	{
		public int ability_id;

		public int place;

		public int target_cond;

		public List<DicAbilityInvocationData> invocation_list = new List<DicAbilityInvocationData>();

		public List<int> target_list = new List<int>();

		public List<DicAbilityEffectData> effect_list = new List<DicAbilityEffectData>();

		public string icon_type = string.Empty;

		public int skill_growth_id;

		public int is_leader_skill;

		public int leader_skill_type;

		public string leader_skill_info = string.Empty;
	}
}
