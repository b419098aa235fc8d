/*
 * Groups SkillGrowth rows in growth_table under one skill_growth_id, the id that DicAbility,
 * DicPassiveAction and DicSubSkill also carry.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSkillGrowth : ApiStructBase
	{
		public int skill_growth_id;

		public List<SkillGrowth> growth_table = new List<SkillGrowth>();
	}
}
