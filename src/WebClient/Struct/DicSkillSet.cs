/*
 * Wraps a skill_id list, so one entry can hold several skill ids.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSkillSet : ApiStructBase
	{
		public List<int> skill_id = new List<int>();
	}
}
