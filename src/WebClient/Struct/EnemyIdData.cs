/*
 * Holds one enemy entry of a set: its gold and material drops, an is_boss integer, an enemy_num,
 * and GetItemData drops.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class EnemyIdData : ApiStructBase
	{
		public int enemy_id;

		public int drop_gold;

		public int drop_material;

		public int is_boss;

		public int enemy_num;

		public List<GetItemData> drop_item_list = new List<GetItemData>();
	}
}
