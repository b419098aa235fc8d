/*
 * Holds one day's item_id and cnt for LoginbonusData.items.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LoginbonusItem : ApiStructBase
	{
		public int day;

		public int item_id;

		public int cnt;
	}
}
