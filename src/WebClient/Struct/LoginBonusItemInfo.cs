/*
 * Holds the item_id, item_cnt and main_flag given on one day.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LoginBonusItemInfo : ApiStructBase
	{
		public int day;

		public int item_id;

		public int item_cnt;

		public int main_flag;
	}
}
