/*
 * Pairs an intimacy value with the UserItem entries in item_list.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class IntimacyReward : ApiStructBase
	{
		public int intimacy;

		public List<UserItem> item_list = new List<UserItem>();
	}
}
