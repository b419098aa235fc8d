/*
 * Holds one gatsha entry: ids for the gatsha, its lottery and its sale item, plus rarity,
 * lineup_list, first_gatsha and get_still_id.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class GatshaData : ApiStructBase
	{
		public int gatsha_id;

		public int gatsha_lottery_id;

		public int sale_item_id;

		public int rarity;

		public int lineup_list;

		public int first_gatsha;

		public int get_still_id;
	}
}
