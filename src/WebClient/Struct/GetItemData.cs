/*
 * Holds one gained item: drop_id, drop_cnt, an is_new integer and rarity.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class GetItemData : ApiStructBase
	{
		public int drop_id;

		public int drop_cnt;

		public int is_new;

		public int rarity;
	}
}
