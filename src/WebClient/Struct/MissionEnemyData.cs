/*
 * Holds six integer lists: id_list, drop_item_list with drop_item_num, drive_item_list with
 * drive_item_num, and drop_gold. Each list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionEnemyData : ApiStructBase
	{
		public List<int> id_list = new List<int>();

		public List<int> drop_item_list = new List<int>();

		public List<int> drop_item_num = new List<int>();

		public List<int> drive_item_list = new List<int>();

		public List<int> drive_item_num = new List<int>();

		public List<int> drop_gold = new List<int>();
	}
}
