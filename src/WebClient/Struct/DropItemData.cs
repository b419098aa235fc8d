/*
 * Holds one drop: its id, count, an is_new integer and rarity, the same fields as GetItemData.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DropItemData : ApiStructBase
	{
		public int drop_id;

		public int drop_cnt;

		public int is_new;

		public int rarity;
	}
}
