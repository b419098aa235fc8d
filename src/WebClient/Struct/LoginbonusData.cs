/*
 * Holds one login bonus: its loginbonus_id, get_day, a name, the LoginbonusItem entries and a
 * banner string. The strings and the list start empty.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class LoginbonusData : ApiStructBase
	{
		public int loginbonus_id;

		public int get_day;

		public string loginbonus_name = string.Empty;

		public List<LoginbonusItem> items = new List<LoginbonusItem>();

		public string banner = string.Empty;
	}
}
