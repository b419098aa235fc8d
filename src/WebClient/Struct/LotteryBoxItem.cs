/*
 * Pairs an item_id with an is_acquired integer.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LotteryBoxItem : ApiStructBase
	{
		public int item_id;

		public int is_acquired;
	}
}
