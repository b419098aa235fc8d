/*
 * Holds one character's base stats and rates as integers, plus a passive_action_rate list of
 * integers that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCharacter : ApiStructBase
	{
		public int character_id;

		public int personality;

		public int hp;

		public int str;

		public int def;

		public int agi;

		public int through_rate;

		public int guard_rate;

		public int critical_rate;

		public int critical;

		public int select_flag;

		public List<int> passive_action_rate = new List<int>();
	}
}
