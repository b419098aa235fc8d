/*
 * One sale entry as parsed from the shop answer: the goods, the price, the sale window and the
 * purchase limits.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// One item on sale: what it gives, what it costs and its limits.
	/// </summary>
	[Serializable]
	public class ShopItemData : ApiStructBase
	{
		public int sale_item_id;
		public int manage_shop_id;
		public List<int> item_id = new List<int>();
		public List<int> count = new List<int>();
		/// <summary>
		/// Starts as a new BonusItem, so an entry with no bonus still reads as an object, not null.
		/// </summary>
		public BonusItem bonus_item_data = new BonusItem();
		public int discount;
		public int start_time;
		public int end_time;
		public int limit_time;
		public string discount_comment = string.Empty;
		public int event_flg;
		public int pay_item_id;
		public int pay_count;
		public int sort_value;
		public int limit_max_pay_count;
		public int buy_limit_flg;
		/// <summary>
		/// Both product strings start empty, so an entry that lacks them reads as an empty string
		/// rather than null.
		/// </summary>
		public string product_id = string.Empty;
		public string product_name = string.Empty;
		public int loginbonus_count;
		public int loginbonus_limit;
	}
}
