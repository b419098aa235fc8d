/*
 * Places an enemy_id in a set_id, with is_boss and string drop items, matching DicEnemySet field
 * for field.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class EnemySetData : ApiStructBase
	{
		public int enemy_id;

		public int set_id;

		public int is_boss;

		public List<string> drop_item_list = new List<string>();
	}
}
