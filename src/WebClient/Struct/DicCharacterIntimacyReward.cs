/*
 * Holds one reward row: an item_id and item_cnt for an intimacy_id and intimacy value.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCharacterIntimacyReward : ApiStructBase
	{
		public int intimacy_id;

		public int intimacy;

		public int item_id;

		public int item_cnt;
	}
}
