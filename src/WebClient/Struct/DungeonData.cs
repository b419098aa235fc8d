/*
 * Holds one area: its name, and its status, stamina and flag integers. It also carries the
 * FloorInfo entries in floor_list and an ItemInfo first_clear_bonus, which is built at
 * construction rather than left null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DungeonData : ApiStructBase
	{
		public int area_id;

		public string name = string.Empty;

		public int status;

		public int stamina;

		public int pickup_flag;

		public int recommended_value;

		public int rare_boss_flag;

		public List<FloorInfo> floor_list = new List<FloorInfo>();

		public ItemInfo first_clear_bonus = new ItemInfo();
	}
}
