/*
 * Holds one lottery: id, type, time_limit, is_treasure and wchance_time integers, and
 * LotteryPriceInfo entries for its pull options. It also carries banner and background strings,
 * pickup_item ids, and its name and detail text.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class LotteryList : ApiStructBase
	{
		public int lottery_id;

		public int lottery_type;

		public int time_limit;

		public int is_treasure;

		public int wchance_time;

		public List<LotteryPriceInfo> price_info = new List<LotteryPriceInfo>();

		public string main_banner = string.Empty;

		public string sub_banner = string.Empty;

		public string pickup_back_ground = string.Empty;

		public List<int> pickup_item = new List<int>();

		public string lottery_name = string.Empty;

		public string lottery_detail = string.Empty;
	}
}
