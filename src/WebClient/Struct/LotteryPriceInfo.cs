/*
 * Holds one price option: pull_count, the pay_item and its count, and a button_message.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LotteryPriceInfo : ApiStructBase
	{
		public int price_id;

		public int pull_count;

		public int pay_item;

		public int pay_item_count;

		public string button_message = string.Empty;
	}
}
