/*
 * Places one enemy_id in a set_id, with an is_boss integer and drop items kept as strings.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicEnemySet : ApiStructBase
	{
		public int enemy_id;

		public int set_id;

		public int is_boss;

		public List<string> drop_item_list = new List<string>();
	}
}
