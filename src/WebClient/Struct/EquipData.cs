/*
 * Holds one equipment item: its master and type ids, level, rarity, rack and status, plus its
 * SetSkillLevel and SymbolData lists. The instance_id is a long, unlike the other ids, so it can
 * go past the int range.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class EquipData : ApiStructBase
	{
		public int master_id;

		public int item_type;

		public int item;

		public long instance_id;

		public int level;

		public int rarity;

		public int rack;

		public int status;

		public List<SetSkillLevel> skill_level_list = new List<SetSkillLevel>();

		public List<SymbolData> symbol = new List<SymbolData>();
	}
}
