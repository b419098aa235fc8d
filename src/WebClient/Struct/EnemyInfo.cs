/*
 * Holds an enemy_id, an is_boss integer and drop items as integer ids.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class EnemyInfo : ApiStructBase
	{
		public int enemy_id;

		public int is_boss;

		public List<int> drop_item_list = new List<int>();
	}
}
