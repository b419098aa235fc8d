/*
 * Holds one summon record: its rarity, element, a character_id, a name and one skill_id.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicSummon : ApiStructBase
	{
		public int summon_id;

		public int rarity;

		public int element;

		public int character_id;

		public string name = string.Empty;

		public int skill_id;
	}
}
